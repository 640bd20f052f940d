/*
 * Boot sequence for the start scene: it seeds randomness, limits autorotation to landscape, starts
 * ads, interstitials, analytics and purchases, keeps the screen awake and then loads the Menu
 * scene. Constantes.GINGER picks which set of keys each service gets.
 */
using System;
using UnityEngine;
using peldador.Admob;
using peldador.Heyzap;
using peldador.Ads;
using peldador.Flurry;

public class StartScene : MonoBehaviour
{
	#region Constants

    private readonly string FLURRY_IOS_KEY = Constantes.GINGER ? "YOUR_GINGER_FLURRY_IOS_KEY" : "YOUR_TOYWARS_FLURRY_IOS_KEY";
    private readonly string FLURRY_WP8_KEY = Constantes.GINGER ? "YOUR_GINGER_FLURRY_WP8_KEY" : "YOUR_TOYWARS_FLURRY_WP8_KEY";
	private readonly string FLURRY_ANDROID_KEY = Constantes.GINGER ? "YOUR_GINGER_FLURRY_ANDROID_KEY" : "YOUR_TOYWARS_FLURRY_ANDROID_KEY";

	#endregion

	private void Start()
    {
        // Ticks is a long, and the unchecked cast keeps its low 32 bits, so the seed varies
        // between launches.
        UnityEngine.Random.seed = (int) DateTime.Now.Ticks;
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
	    AdmobController.Initialize(Constantes.GINGER ? "YOUR_GINGER_ADMOB_ANDROID_APP_ID" : "YOUR_TOYWARS_ADMOB_ANDROID_APP_ID",
		                           Constantes.GINGER ? "YOUR_GINGER_ADMOB_IOS_APP_ID" : "YOUR_TOYWARS_ADMOB_IOS_APP_ID",
		                           Constantes.GINGER ? "YOUR_GINGER_ADMOB_WP8_AD_UNIT_ID" : "YOUR_TOYWARS_ADMOB_WP8_AD_UNIT_ID");

	    // The banner is requested only after AdMob initialization and only while ads are not
	    // disabled.
	    if (!AdActivationManager.Instance.AdsDisabled)
        {
            AdmobController.CreateBanner(AdMobBannerKind.SmartBannerLandscape, AdMobAdPositionType.BottomCenter);
        }

        InterstitialManager.Initialize(new HeyzapNetwork(Constantes.HEYZAP_PUBLISHER_ID));

		FlurryController.StartSession(FLURRY_IOS_KEY, FLURRY_ANDROID_KEY, FLURRY_WP8_KEY);

		PurchaseManager.Instance.Initialize();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Menu is loaded last, after every service has been started.
		Util.LoadScene("Menu");
	}
}

/*
 * Runs the end-of-level screen once, in Start. It reads the result from GameManager, saves a star
 * rating and shows the matching stars on success, or hides every star, greys out Next and counts a
 * loss on failure. It then wires the retry, menu, next, more-games and no-ads buttons. The loss
 * count is a static field that lasts the whole session and is also raised by HUD's restart button.
 * It drives a purchase offer for the complete trajectory, which only appears when no interstitial
 * was shown.
 */
using UnityEngine;
using peldador.Flurry;

public class EndLevel : IInputReceivable
{
    const string RETRY_NAME = "ButtonRetry";
    const string HUD_NAME = "ButtonHud";
    const string NEXT_NAME = "ButtonNext";
    const string MORE_GAMES_NAME = "ButtonMoreGames";

    public GameObject ShowMoreAppsGameObject;
    public GameObject DisableAdsGameobject;

    public static int mSessionLosses = 0;
    private static int mSessionLossesCurrentTarget = 3;
    private static int mSessionLossesIncrement = 3;

    private void Start()
    {
        // Disable Ads button according to the Purchase status
        if (AdActivationManager.Instance.AdsDisabled || Application.internetReachability == NetworkReachability.NotReachable)
            DisableAdsGameobject.SetActive(false);
        ShowMoreAppsGameObject.SetActive(false);

        var gameManager = ServiceManager.Instance.Get<GameManager>();
        if (gameManager.IsLevelSucessful)
        {
            // An alpha of 0 makes the NextDisabled overlay invisible, so Next appears usable.
            transform.Find("NextDisabled").GetComponentInChildren<tk2dSprite>().color = new Color(1f, 1f, 1f, 0f);

            // Thresholds are checked highest first. For example, a result that meets the two-star
            // threshold but not the three-star one saves 2 and hides only Stars3.
            if (gameManager.AlliesPercentage >= gameManager.ThreeStarsPercentage)
            {
                gameManager.SaveProgress(3);
                FlurryController.LogEvent("FinishedLevelWith_3_Stars");
            }
            else if (gameManager.AlliesPercentage >= gameManager.TwoStarsPercentage)
            {
                gameManager.SaveProgress(2);
                transform.Find("Stars3").renderer.enabled = false;
                FlurryController.LogEvent("FinishedLevelWith_2_Stars");
            }
            else if (gameManager.AlliesPercentage >= gameManager.OneStarPercentage)
            {
                gameManager.SaveProgress(1);
                FlurryController.LogEvent("FinishedLevelWith_1_Star");
                transform.Find("Stars3").renderer.enabled = false;
                transform.Find("Stars2").renderer.enabled = false;
            }

            // The campaign ad runs only when the rate popup did not open and Constantes.GINGER is
            // false.
            if (!ReviewManager.TryOpenRatePopUp() && !Constantes.GINGER)
            {
                ShowYellowCampaignAdvertising();
            }
            FlurryController.LogEvent("FinishedLevel_" + Util.GetNumeroFase());
        }
        else
        {
            FlurryController.LogEvent("FailedLevel_" + Util.GetNumeroFase());
            transform.Find("Stars3").renderer.enabled = false;
            transform.Find("Stars2").renderer.enabled = false;
            transform.Find("Stars1").renderer.enabled = false;
            // A half-transparent overlay plus the hidden Next sprite mark Next as unavailable
            // after a failure.
            transform.Find("NextDisabled").GetComponentInChildren<tk2dSprite>().color = new Color(1f, 1f, 1f, 0.5f);
            transform.Find(NEXT_NAME).GetComponentInChildren<tk2dBaseSprite>().renderer.enabled = false;

            mSessionLosses++;

            // The purchase offer and the campaign ad are tried only when ShowInterstitial
            // declined, which happens while ads are disabled or the 60-second cooldown is still
            // running.
            if (!ChartboostCaller.Instance.ShowInterstitial())
            {
                if (!CompleteProjectileTrajectory.Active && (mSessionLosses >= mSessionLossesCurrentTarget))
                {
                    mSessionLosses = 0;
                    // Example: with a target of 3 and an increment of 3, the third counted loss
                    // shows the offer, resets the count to 0 and raises the target to 6, so the
                    // next offer needs six more losses.
                    mSessionLossesCurrentTarget += mSessionLossesIncrement;
                    LayerManager.Instance.AddLayerOnTop(LayerManager.Layers.BuyCompleteTrajectory, addOverlayOn: true);
                }
				else if(!Constantes.GINGER){
					ShowYellowCampaignAdvertising();
				}
            }
        }
        // Retry reloads the current scene through Util.LoadScene.
        RegisterButtonAction(RETRY_NAME, (gameobject) => { }, (gameobject) =>
        {
            Util.LoadScene(Application.loadedLevelName);
        });
        RegisterButtonAction(HUD_NAME, (gameobject) => { }, (gameobject) =>
        {
            Util.LoadScene("Menu");
        });
        RegisterButtonAction(NEXT_NAME, (gameobject) => { }, (gameobject) =>
        {
            // Next repeats the one-star check, so tapping it does nothing when the result is below
            // that threshold.
            if (gameManager.AlliesPercentage >= gameManager.OneStarPercentage)
            {
                // The current level number comes from the scene name, and is -1 when the name does
                // not match.
                int nextLevel = Util.GetNumeroFase();
                // The last level of a campaign goes back to the menu instead of on to the next.
                if (nextLevel % Constantes.LEVEL_QUANTITY == 0)
                    Util.LoadScene("Menu");
                else
                    Util.LoadScene("Level" + (nextLevel + 1));
            }
        });
        RegisterButtonAction(MORE_GAMES_NAME, (gameobject) => { }, (gameobject) =>
        {
        });
        // This button is registered by its GameObject name even when Start deactivated it above.
        RegisterButtonAction(DisableAdsGameobject.name, (gameobject) => { }, (gameobject) =>
        {
            PurchaseManager.Instance.PurchaseProduct("NoAds");
        });
    }
    private void ShowYellowCampaignAdvertising()
    {
        PropagandaFasesManager.TryToShow(Enums.InitialLevelNumberOfCampaign.Yellow);
    }
}

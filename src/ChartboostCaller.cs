/*
 * Lazily created singleton that keeps an interstitial ad cached and limits how often one is shown.
 * The static constructor spawns a GameObject carrying this component, which persists across scene
 * loads. Update asks for a cache every 15 seconds and counts up a 60-second cooldown.
 * ShowInterstitial shows an ad only when ads are enabled and the cooldown has passed, and then
 * restarts the cooldown. Both timers start one second short of their limits, so the first cache
 * request and the first allowed ad both come about a second after creation.
 */
using UnityEngine;

public class ChartboostCaller : MonoBehaviour
{
    private const float CACHE_CHECK_TIMER = 15;
    private const float SHOW_AD_INTERVAL = 60;

    private float mElapsedCache = CACHE_CHECK_TIMER-1;
    private float mElapsedShowAd = SHOW_AD_INTERVAL-1;

    private readonly string INTERSTITIAL_ADMOB_ADUNIT_ID = (Constantes.GINGER) ? "YOUR_ADMOB_INTERSTITIAL_UNIT_ID_GINGER" : "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

    private bool ReadyToShowAdAgain
    {
        // Strictly greater: Update stops adding time once this holds, so the timer rests just past
        // 60 until ShowInterstitial resets it.
        get { return mElapsedShowAd > SHOW_AD_INTERVAL; }
    }

    private int _nextInterstitial = -1;

    /// <summary>
    /// Each read advances the counter and wraps it, giving 0, 1, 0, 1 from the first read on.
    /// </summary>
    private int NextInterstitial
    {
        get
        {
            _nextInterstitial++;
            if (_nextInterstitial > 1)
            {
                _nextInterstitial = 0;
            }
            return _nextInterstitial;
        }
    }

    public static ChartboostCaller Instance
    {
        get;
        private set;
    }

    static ChartboostCaller()
    {
        Instance = new GameObject("ChartboostCaller").AddComponent<ChartboostCaller>();
    } 

    void Awake()
    {
        Object.DontDestroyOnLoad(this);
    }

    void CacheInterstitial()
    {
        peldador.Ads.InterstitialManager.CacheInterstitial();
    }

    public bool ShowInterstitial()
    {
        if (!AdActivationManager.Instance.AdsDisabled && ReadyToShowAdAgain)
        {
            peldador.Ads.InterstitialManager.ShowInterstitial();
            mElapsedShowAd = 0;
			return true;
        }
		return false;
    }

    void Update()
    {
        mElapsedCache += Time.deltaTime;
        if (mElapsedCache >= CACHE_CHECK_TIMER)
        {
            mElapsedCache = 0;
            CacheInterstitial();

        }
        if (!ReadyToShowAdAgain)
        {
            mElapsedShowAd += Time.deltaTime;
        }
    }
}

/*
 * Static front for one interstitial network. Initialize binds the network once and listens for its
 * close and failure events. CacheInterstitial and ShowInterstitial forward to it with IsTesting,
 * and IsShowingInterstitial tracks whether an ad is up. Cache and Show need Initialize first,
 * because the network field is unset before then.
 */
using UnityEngine;
using peldador.Utils;


namespace peldador.Ads
{
    public static class InterstitialManager
    {
        private static bool sIsInitialized = false;
        
        private const float INTERSTITIAL_TIMEOUT_TIME = 10f;
        
        private const int NUMBER_OF_FAILS_TO_NOT_RETRY = -1;

        private static int sActualNumberOfFailures;
        private static int sNumberOfFailsToRetry;

        private static IInterstitialNetwork sInterstitialNetwork;

        private static bool _sIsShowingInterstitial;
        public static bool IsShowingInterstitial { get { return _sIsShowingInterstitial; } }
        public static bool IsTesting { get; set; }
        
        /// <summary>
        /// Later calls are ignored, so the first network passed in stays for the whole session.
        /// </summary>
        public static void Initialize(IInterstitialNetwork interstitialNetwork, int numberOfFailsToRetry = NUMBER_OF_FAILS_TO_NOT_RETRY)
        {
            if (!sIsInitialized)
            {
                sIsInitialized = true;
                sNumberOfFailsToRetry = numberOfFailsToRetry;
                sInterstitialNetwork = interstitialNetwork;

                sInterstitialNetwork.OnCloseInterstitial += sInterstitialNetwork_OnCloseInterstitial;
                sInterstitialNetwork.OnFailToGetInterstitialAd += sInterstitialNetwork_OnFailToGetInterstitialAd;
                
                sInterstitialNetwork.Initialize();
            }
        }
        
        private static void sInterstitialNetwork_OnFailToGetInterstitialAd()
        {
                // The failure count re-initializes the network once it reaches
                // numberOfFailsToRetry. With 3, the third failure restarts it and resets the
                // count; any value of 1 or less, the default -1 included, restarts it on every
                // failure.
                if (++sActualNumberOfFailures >= sNumberOfFailsToRetry)
                {
                    sActualNumberOfFailures = 0;
                    sInterstitialNetwork.Initialize();
                }
        }

        private static void sInterstitialNetwork_OnCloseInterstitial()
        {
            sActualNumberOfFailures = 0;
            _sIsShowingInterstitial = false;
        }

        public static void CacheInterstitial(string information = null)
        {
            sInterstitialNetwork.CacheInterstitial(information, IsTesting);
        }

        public static void ShowInterstitial(string information = null)
        {
            _sIsShowingInterstitial = true;
            
            // The flag is cleared by whichever comes first: the network's close event or this
            // timeout ten seconds later.
            GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, OnInterstitialTimeout, 1u, INTERSTITIAL_TIMEOUT_TIME);

            sInterstitialNetwork.ShowInterstitial(information, IsTesting);
        }

        private static void OnInterstitialTimeout()
        {
            _sIsShowingInterstitial = false;
        }
    }
}

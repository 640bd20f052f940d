/*
 * Heyzap interstitial adapter. Initialize starts the SDK with the publisher id and installs one
 * display listener that turns the fetched_failed and hide states into the failure and close
 * events, ignoring other states. CacheInterstitial fetches only when no ad is ready, and
 * ShowInterstitial shows only when one is.
 */
using System;
using peldador.Ads;

namespace peldador.Heyzap
{
    public class HeyzapNetwork : IInterstitialNetwork, INetwork
    {
        const string FETCHED_FAILED_STATE = "fetched_failed";
        const string HIDE_STATE = "hide";

        private string mPublisherId;

        public event Action OnCloseInterstitial;
        public event Action OnFailToGetInterstitialAd;

        public HeyzapNetwork(string publisherId)
        {
            mPublisherId = publisherId;
        }

        public void CacheInterstitial(string information, bool isTesting)
        {
            if (!HZInterstitialAd.isAvailable(string.Empty))
                HZInterstitialAd.fetch(string.Empty);
        }

        public void ShowInterstitial(string information, bool isTesting)
        {
            // With no ad ready nothing is shown, and InterstitialManager's flag waits for its
            // timeout.
            if (HZInterstitialAd.isAvailable(string.Empty))
                HZInterstitialAd.show(string.Empty);
        }

        public void Initialize()
        {
            HeyzapAds.start(mPublisherId, HeyzapAds.FLAG_NO_OPTIONS);

            HeyzapAds.setDisplayListener((adState, adTag) =>
            {
                if (adState.Equals(FETCHED_FAILED_STATE))
                {
                    OnFailToGetInterstitialAd();
                }
                else if (adState.Equals(HIDE_STATE))
                {
                    OnCloseInterstitial();
                }
            });
        }
    }
}

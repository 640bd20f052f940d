/*
 * Adapts AdMob callbacks to the IInterstitialNetwork events. A dismissed overlay raises
 * OnCloseInterstitial, and a failed interstitial raises OnFailToGetInterstitialAd, dropping the
 * error text.
 */
using System;
using UnityEngine;
using peldador.Ads;
using peldador.Utils;


namespace peldador.Admob
{
	public class AdmobNetwork : IInterstitialNetwork, INetwork
	{

		#region IInterstitialNetwork implementation

		public event Action OnCloseInterstitial;
		public event Action OnFailToGetInterstitialAd;

        private void OnDismissingOverlayEvent()
        {
            OnCloseInterstitial();
        }

        private void OnInterstitialFailedToReceiveAdEvent(string obj)
        {
            OnFailToGetInterstitialAd();
        }

        public void CacheInterstitial(string information, bool isTesting)
		{
		}

        public void ShowInterstitial(string information, bool isTesting)
		{
        }

        public void Initialize()
        {
        }

        #endregion
    }
}

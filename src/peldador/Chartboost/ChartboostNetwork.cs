/*
 * IInterstitialNetwork adapter for Chartboost that keeps the app id and signature given at
 * construction. It turns the finish callback into OnCloseInterstitial and the cache-failure
 * callback into OnFailToGetInterstitialAd, dropping the string each callback receives.
 */
using System;
using UnityEngine;
using peldador.Ads;

namespace peldador.Chartboost
{
	public class ChartboostNetwork : IInterstitialNetwork, INetwork
	{

		private string mAppId;
		private string mAppSignature;
		
		public ChartboostNetwork(string appId, string appSignature)
		{
			mAppId = appId;
			mAppSignature = appSignature;
		}

        #region IInterstitialNetwork implementation

        public event Action OnCloseInterstitial;
		public event Action OnFailToGetInterstitialAd;
		#endregion

		#region Handling Events
		
		private void DidFinishInterstitialEvent(string obj)
		{
			OnCloseInterstitial();
        }
        
        private void DidFailToCacheInterstitialEvent(string obj)
        {
            OnFailToGetInterstitialAd();
		}
		
		#endregion

		#region IInterstitialNetwork implementation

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

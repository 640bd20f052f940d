using System;

namespace peldador.Ads
{
	/// <summary>
	/// An ad network that InterstitialManager fronts.
	/// </summary>
	public interface IInterstitialNetwork
	{
		event Action OnCloseInterstitial;
		event Action OnFailToGetInterstitialAd;

		void CacheInterstitial(string information, bool isTesting);
		void ShowInterstitial(string information, bool isTesting);
		void Initialize();
	}
}

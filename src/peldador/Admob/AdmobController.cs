/*
 * Thin static wrapper over the Android AdMob plugin. Initialize sets it up with the Android app
 * id, CreateBanner maps a banner kind to an Android ad size and shows it, and RemoveBanner
 * destroys it.
 */
using System;


namespace peldador.Admob
{
    public static class AdmobController
    {
        private static string sWp8AddUnitId;

	    public static void Initialize(string androidAppId, string iosAppId, string wp8AdUnitId)
	    {
            AdMobAndroid.init(androidAppId);
        }
        
        /// <summary>
        /// Creates the banner ad.
        /// </summary>
        /// <param name="type">Type.</param>
	    public static void CreateBanner(AdMobBannerKind type, AdMobAdPositionType placement, bool isTesting = false)
	    {
                // A kind not matched below leaves the zero enum value.
                AdMobAndroidAd adType = 0;
                switch (type)
                {
                    case AdMobBannerKind.Phone320x50:
                        adType = AdMobAndroidAd.PHONE_320x50;
                        break;
                    // Both smart kinds map to the same Android smart banner, so orientation does
                    // not change the request.
                    case AdMobBannerKind.SmartBannerLandscape:
                    case AdMobBannerKind.SmartBannerPortrait:
                    adType = AdMobAndroidAd.SMART_BANNER;
                        break;
                    case AdMobBannerKind.Tablet468x60:
                    adType = AdMobAndroidAd.TABLET_468x60;
                        break;
                    case AdMobBannerKind.Tablet728x90:
                    adType = AdMobAndroidAd.TABLET_728x90;
                        break;
                }

                // placement is passed through unchanged.
                AdMobAndroid.createBanner(adType, placement);
        }
        
        /// <summary>
        /// Removes the banner.
        /// </summary>
        public static void RemoveBanner()
        {
                AdMobAndroid.destroyBanner();
        }
    }
}

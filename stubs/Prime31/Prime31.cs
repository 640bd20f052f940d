// Stand-in for the Prime31 AdMob and Flurry plug-ins for Android: log the calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
}

#region AdMob

public enum AdMobAndroidAd
{
    PHONE_320x50,
    TABLET_468x60,
    TABLET_728x90,
    SMART_BANNER,
}

public enum AdMobBannerKind
{
    Phone320x50,
    Tablet468x60,
    Tablet728x90,
    SmartBannerLandscape,
    SmartBannerPortrait,
}

public enum AdMobAdPositionType
{
    BottomCenter,
}

/// <summary>
/// Each call only logs its arguments, and no banner is made or removed, unlike the real plug-in.
/// </summary>
public static class AdMobAndroid
{
    public static void init(string publisherId)
    {
        Debug.Log("AdMobAndroid.init " + publisherId);
    }

    public static void createBanner(AdMobAndroidAd type, AdMobAdPositionType placement)
    {
        Debug.Log("AdMobAndroid.createBanner " + type + " " + placement);
    }

    public static void destroyBanner()
    {
        Debug.Log("AdMobAndroid.destroyBanner");
    }
}

#endregion

#region Flurry

/// <summary>
/// These calls only log, so no session is started and no event reaches Flurry.
/// </summary>
public static class FlurryAndroid
{
    public static void onStartSession(string apiKey, bool firstFlag, bool secondFlag)
    {
        Debug.Log("FlurryAndroid.onStartSession " + apiKey + " " + firstFlag + " " + secondFlag);
    }

    public static void logEvent(string eventName, bool isTimed)
    {
        Debug.Log("FlurryAndroid.logEvent " + eventName + " timed=" + isTimed);
    }

    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        Debug.Log("FlurryAndroid.logEvent " + eventName + " " + Describe(parameters) + " timed=" + isTimed);
    }

    public static void endTimedEvent(string eventName)
    {
        Debug.Log("FlurryAndroid.endTimedEvent " + eventName);
    }

    public static void endTimedEvent(string eventName, Dictionary<string, string> parameters)
    {
        Debug.Log("FlurryAndroid.endTimedEvent " + eventName + " " + Describe(parameters));
    }

    private static string Describe(Dictionary<string, string> parameters)
    {
        return "{" + string.Join(", ", parameters.Select(pair => pair.Key + "=" + pair.Value)) + "}";
    }
}

#endregion

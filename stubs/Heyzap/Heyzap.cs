// Stand-in for the Heyzap ads plug-in: interstitials that show and hide at once.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds
{
    public const int FLAG_NO_OPTIONS = 0;

    private static Action<string, string> mDisplayListener;

    public static void start(string publisherId, int options)
    {
        Debug.Log("HeyzapAds.start " + publisherId + " " + options);
    }

    public static void setDisplayListener(Action<string, string> listener)
    {
        Debug.Log("HeyzapAds.setDisplayListener");
        mDisplayListener = listener;
    }

    internal static void Report(string state, string tag)
    {
        if (mDisplayListener != null)
        {
            mDisplayListener(state, tag);
        }
    }
}

public static class HZInterstitialAd
{
    private static readonly HashSet<string> mAvailableTags = new HashSet<string>();

    public static bool isAvailable(string tag)
    {
        bool available = mAvailableTags.Contains(tag);
        Debug.Log("HZInterstitialAd.isAvailable \"" + tag + "\" " + available);
        return available;
    }

    public static void fetch(string tag)
    {
        Debug.Log("HZInterstitialAd.fetch \"" + tag + "\"");
        mAvailableTags.Add(tag);
    }

    public static void show(string tag)
    {
        Debug.Log("HZInterstitialAd.show \"" + tag + "\"");
        // Show and hide are reported at once, inside this call, for a tag fetched earlier, and
        // fetch makes a tag available immediately.
        if (mAvailableTags.Remove(tag))
        {
            HeyzapAds.Report("show", tag);
            HeyzapAds.Report("hide", tag);
        }
    }
}

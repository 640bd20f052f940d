/*
 * Keeps one unlock flag per campaign in PlayerPrefs, where 1 means unlocked and a missing key
 * reads as locked.
 */
using UnityEngine;

public static class CampaignActivationManager
{
    private const string CAMPAIGN_NAME_PREFIX = "HasCampaign{0}";

    public static bool IsUnlocked(Enums.InitialLevelNumberOfCampaign campaign)
    {
        return PlayerPrefs.GetInt(GetCampaignName(campaign), 0) == 1;
    }

    public static void Unlock(Enums.InitialLevelNumberOfCampaign campaign)
    {
        PlayerPrefs.SetInt(GetCampaignName(campaign), 1);
    }

    private static string GetCampaignName(Enums.InitialLevelNumberOfCampaign campaign)
    {
        // The enum formats as its member name, so Yellow gives the key HasCampaignYellow.
        return string.Format(CampaignActivationManager.CAMPAIGN_NAME_PREFIX, campaign);
    }
}

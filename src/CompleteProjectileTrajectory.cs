/*
 * Persists a one-way unlock in PlayerPrefs and mirrors it in Active: the static constructor seeds
 * the key with 0, and Activate writes 1 and then refreshes the cached flag.
 */
using UnityEngine;

public class CompleteProjectileTrajectory {

    static string KEY_NAME = "CompleteProjectileTrajectory";

    static CompleteProjectileTrajectory()
    {
        if (!PlayerPrefs.HasKey(KEY_NAME))
        {
            PlayerPrefs.SetInt(KEY_NAME, 0);
        }
        CacheValue();
    }

    public static bool Active
    {
        get;
        private set;
    }

	public static void Activate()
	{
	    PlayerPrefs.SetInt(KEY_NAME, 1);
        CacheValue();
	}

    private static void CacheValue()
    {
        Active = PlayerPrefs.GetInt(KEY_NAME) == 1;
    }
}

using UnityEngine;
using peldador.Admob;

/// <summary>
/// Whether the player bought ads away, kept in PlayerPrefs.
/// </summary>
public class AdActivationManager
{
	#region Constants
	private const string ADS_DISABLED_KEY = "AdsDisabled";
	#endregion

	#region Attributes
	private static AdActivationManager sInstance;
	#endregion

	#region Properties
	public static AdActivationManager Instance
	{
		get
		{
			if (sInstance == null)
			{
				sInstance = new AdActivationManager();
			}
			return sInstance;
		}
	}

	public bool AdsDisabled
	{
		get { return PlayerPrefs.GetInt(ADS_DISABLED_KEY, 0) == 1; }
	}
	#endregion

	#region Methods - Public
	/// <summary>
	/// Also takes down the banner that is showing.
	/// </summary>
	public void DisableAds()
	{
		PlayerPrefs.SetInt(ADS_DISABLED_KEY, 1);
		AdmobController.RemoveBanner();
	}
	#endregion
}

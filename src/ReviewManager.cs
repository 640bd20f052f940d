/*
 * Decides whether to show a review prompt at the current level and, if so, opens a two-button
 * pop-up. One choice opens the review page and the other logs a refusal. PlayerPrefs keys remember
 * which prompt levels were already seen and whether the player accepted.
 */
using System;
using System.Linq;
using UnityEngine;

public static class ReviewManager
{
	#region Constants

	private const string REVIEW_URL_ADDRESS_FORMAT = "http://services.peldador.example/redirectme.php?appAlias={0}";
	private const string ALREADY_SAW_REVIEW_KEY_PREFIX = "AlreadySawReview_";
	private const string ALREADY_REVIEWED_KEY = "AlreadyReviewed";

	private static readonly string GAME_NAME = Constantes.GINGER ? "THE GAME" : "TOY WARS";
	private static readonly string APP_ALIAS = Constantes.GINGER ? "GINGERBREAD" : "TOY_WARS";

	private static readonly int[] mReviewLevels = { 11, 16, 31, 39 };

	#endregion

	#region Instance Methods

	public static bool TryOpenRatePopUp()
	{
		int currentLevel = Util.GetNumeroFase();

		if (mReviewLevels.Contains(currentLevel))
		{
			string message = "ARE YOU ENJOYING " + GAME_NAME + "?\nREVIEW IT AND HELP US!   =)";
			string btnLabel = "LATER";

			// AlreadySawLevelReview runs first and marks the level seen even when the player
			// already reviewed. Reaching level 16 twice shows the prompt at most on the first
			// visit.
			if (!AlreadySawLevelReview(currentLevel) && !AlreadyReviewed())
			{
				PopUp2BtnBehaviour popUp = LayerManager.Instance.AddLayerOnTop(LayerManager.Layers.PopUp2Btn, addOverlayOn: true).GetComponent<PopUp2BtnBehaviour>();
				popUp.Activate(message, "OK!", () =>
				                       {
					Application.OpenURL(string.Format(REVIEW_URL_ADDRESS_FORMAT, APP_ALIAS));
					PlayerPrefs.SetInt(ALREADY_REVIEWED_KEY, 1);
					peldador.Flurry.FlurryController.LogEvent("ReviewedOnLevel_" + currentLevel, false);
				}, btnLabel, () =>
				                        {
					peldador.Flurry.FlurryController.LogEvent("RefusedReviewOnLevel_" + currentLevel, false);
				});

				return true;
			}
		}

		return false;
	}

	#endregion

	private static bool AlreadySawLevelReview(int level)
	{
		if (!PlayerPrefs.HasKey(ALREADY_SAW_REVIEW_KEY_PREFIX + level))
		{
			PlayerPrefs.SetInt(ALREADY_SAW_REVIEW_KEY_PREFIX + level, 1);

			return false;
		}
		return true;
	}

	private static bool AlreadyReviewed()
	{
		// Only the presence of the key counts, not its stored value.
		if(!PlayerPrefs.HasKey(ALREADY_REVIEWED_KEY))
		{
			return false;
		}
		return true;
	}
}

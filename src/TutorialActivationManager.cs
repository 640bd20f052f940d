/*
 * Stores a viewed flag for each tutorial type in PlayerPrefs.
 */
using UnityEngine;


public static class TutorialActivationManager
{
	#region Constants

	private const string NEEDS_TO_SHOW_TUTORIAL_PREFIX = "IsTutorialViewed{0}";

	#endregion

	#region Methods

	public static bool IsViewed(Enums.TipoTutorial tipoTutorial)
	{
		return PlayerPrefs.GetInt(GetTutorialName(tipoTutorial), 0) == 1;
	}

	public static void View(Enums.TipoTutorial tipoTutorial)
	{
		PlayerPrefs.SetInt(GetTutorialName(tipoTutorial), 1);
	}

	private static string GetTutorialName (Enums.TipoTutorial tipoTutorial)
	{
		// The enum value formats by its member name, so each tutorial type gets its own key:
		// IsTutorialViewed followed by that name. A missing key reads as 0, meaning not viewed.
		return string.Format(NEEDS_TO_SHOW_TUTORIAL_PREFIX, tipoTutorial);
	}

	#endregion
}

namespace Enums
{
	/// <summary>
	/// Each value after NULO is one tutorial background, the first at 1.
	/// </summary>
	public enum TipoTutorial
	{
		NULO = 0,
		MIRA = 1
	}

	/// <summary>
	/// 1 to 3 are the stars won; Locked sits above them and SetLevelState lets it take any state.
	/// </summary>
	public enum LevelStates
	{
		Unlocked_NoStars = 0,
		Unlocked_OneStar = 1,
		Unlocked_TwoStars = 2,
		Unlocked_ThreeStars = 3,
		Locked = 4
	}

	/// <summary>
	/// The number of the campaign's first level.
	/// </summary>
	public enum InitialLevelNumberOfCampaign
	{
		Regular = 1,
		Yellow = 21
	}
}

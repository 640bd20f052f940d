/// <summary>
/// Holds shared game constants plus a one-shot scene-name slot. SetSceneToLoad stores a name and
/// GetSceneToLoad hands it back once. The level name format turns 3 into "Level3".
/// </summary>
public static class Constantes
{
	public const string HEYZAP_PUBLISHER_ID = "YOUR_HEYZAP_PUBLISHER_ID";
	public const string ROOT_NAME = "Root";
	public const float DEFAULT_FORCE = 1.2f;
	public const float MASS = 0.5f;
	public const float LIFE_SPAN = 3.5f;
	public const float MINIMUM_Y_FORCE_EXPLOSION_TANK = 10f;
	public const float MAXIMUM_Y_FORCE_EXPLOSION_TANK = 50f;
	public const string BUTTON_NAME_FORMAT = "Level{0}";
	public const string LEVEL_NAME_FORMAT = "Level{0}";
	public const int LEVEL_QUANTITY = 20;
	public const string GOLDEN_SOLDIERS_LEVEL_PACK = "br.com.teltemex.toywars.yellowcampaign";

	public static readonly bool GINGER = true;

	private static string SceneToLoad = string.Empty;

	public static void SetSceneToLoad(string name)
	{
		SceneToLoad = name;
	}

	public static string GetSceneToLoad()
	{
		string sceneName = SceneToLoad;
		// Clearing after the read makes the value one-shot: a second call returns string.Empty
		// until SetSceneToLoad runs again.
		SceneToLoad = string.Empty;
		return sceneName;
	}
}

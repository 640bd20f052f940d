/*
 * Holds per-level progress as an XML-serializable array, plus a static instance that
 * LoadDataFromXML fills through Serializador. GetInstance returns null until that load has run.
 * Levels are addressed by 1-based number, which maps to index number - 1.
 */
using System.Xml.Serialization;

public class GameData
{
    private static GameData instance;

    /// <summary>
    /// Default progress for a fresh save: the first entry starts Unlocked_NoStars, and all the rest
    /// are Locked apart from one later Unlocked_NoStars entry.
    /// </summary>
    [XmlArray]
    public Enums.LevelStates[] levelStates = { Enums.LevelStates.Unlocked_NoStars, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Unlocked_NoStars, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked, Enums.LevelStates.Locked };

	public static GameData GetInstance()
	{
		return instance;
	}

    public static void LoadDataFromXML()
    {
        instance = Serializador.DeserializeGameDataFromXML();
    }

    public Enums.LevelStates[] GetLevelStates()
    {
        return levelStates;
    }

    public Enums.LevelStates GetLevelState(int levelNumber)
    {
        // levelNumber 1 reads index 0; 0 or a number past the array length throws
        // IndexOutOfRangeException.
        return levelStates[levelNumber - 1];
    }

    public void SetLevelState(int levelNumber, Enums.LevelStates levelState)
    {
		// Progress only moves up. The new state is written when its enum value is greater than the
		// stored one, or when the stored one is Locked, so a lower state never overwrites an
		// unlocked level.
		if (levelState > levelStates[levelNumber - 1] || levelStates[levelNumber - 1] == Enums.LevelStates.Locked)
		{
			levelStates[levelNumber - 1] = levelState;
		}
    }
}

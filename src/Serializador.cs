/*
 * Reads and writes GameData as XML in Unity's persistent data folder. On first run it builds a
 * default GameData and saves it, so later loads find a file.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;

public class Serializador
{
    private const string PLAYER_PREFS_KEY = "SerializadorFile";
    private static string FILE_NAME = "ToyWarsData2.xml";

    public static XmlSerializer serializer = new XmlSerializer(typeof(GameData));

    public static GameData DeserializeGameDataFromXML()
    {
        GameData gameData;

        if (File.Exists(GetFilePath()))
        {
            gameData = CreateFromFile();
        }
        else
        {
            gameData = new GameData();

            SerializeGameDataToXML(gameData);
        }



		return gameData;
    }

    public static void SerializeGameDataToXML(GameData gameData)
    {
        // FileMode.Create overwrites any earlier save in full.
        using (FileStream fs = File.Open(GetFilePath(), FileMode.Create, FileAccess.Write, FileShare.None))
        {

            serializer.Serialize(fs, gameData);
        }
	}

    private static string GetFilePath()
    {
        return Path.Combine(Application.persistentDataPath, FILE_NAME);
    }

    private static GameData CreateFromFile()
    {
        using (TextReader textReader = File.OpenText(GetFilePath()))
        {
            // A malformed file makes XmlSerializer throw InvalidOperationException, which
            // propagates to the caller.
            return (GameData)serializer.Deserialize(textReader);
        }
    }
}

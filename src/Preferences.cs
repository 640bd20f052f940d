/*
 * Lazily loads a single Preferences object from an XML file. When no file exists it creates one
 * with defaults and writes it out, and Save later writes the current instance back over that file.
 * Save does nothing until GetInstance has created the instance.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public sealed class Preferences
{
	#region Constants

	private const bool DEFAULT_LETTER_K_1 = false;
	private const bool DEFAULT_LETTER_I_2 = false;
	private const bool DEFAULT_LETTER_C_3 = false;
	private const bool DEFAULT_LETTER_K_4 = false;
	private const bool DEFAULT_LETTER_MAIS_5 = false;
	private const bool DEFAULT_LETTER_M_6 = false;
	private const bool DEFAULT_LETTER_I_7 = false;
	private const bool DEFAULT_LETTER_X_8 = false;
	private const bool DEFAULT_SOUND_ACTIVATE = true;
	
	private const string PREFERENCES_FILENAME = "Preferences.xml";

	#endregion

	#region Variaves

	private static Preferences instance = null;
	private static XmlSerializer serializer = new XmlSerializer(typeof(Preferences));

	#endregion

	#region Methods

	private static string GetFilePath()
    {
        Debug.Log("Path= " + Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), PREFERENCES_FILENAME));
        // Loading and saving both use this path under the Personal special folder.
        return Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), PREFERENCES_FILENAME);
	}


	private static Preferences CreateFromFile() 
    {
        using (TextReader textReader = File.OpenText(GetFilePath()))
        {
            return (Preferences) serializer.Deserialize(textReader);
        }
	}

	public static Preferences GetInstance()
	{
		if (instance == null)
		{
			if (File.Exists(GetFilePath()))
			{
				instance = CreateFromFile();
			}
			else
			{
				instance = new Preferences();
				// Writing the defaults at once means the next launch takes the file branch.
				Save();
			}
		}

		return instance;
	}

    public bool SoundActivate;

	#endregion

	/// <summary>
	/// XmlSerializer calls this constructor before filling fields, so SoundActivate stays true when
	/// the file holds no value for it.
	/// </summary>
	public Preferences()
    {
        SoundActivate = DEFAULT_SOUND_ACTIVATE;
    }

	public static void Save()
	{
		if (instance != null)
		{            
			// FileMode.Create truncates an existing file, so each save replaces the whole
			// document.
			using (FileStream fs = File.Open(GetFilePath(), FileMode.Create, FileAccess.Write, FileShare.None))
			{
                serializer.Serialize(fs, instance);
                Debug.Log("Preferences::Save");
			}
		}
	}
}

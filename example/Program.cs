// The start: plays the engine's part for the game's scripts. It registers the scenes, loads
// "Start", runs frames of a fixed step and plays the commands read from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Settings: the data folder is the first argument, else GAME_DATA_DIR, else ./gamedata; the
	/// game is offline when GAME_OFFLINE is 1 or an argument is --offline.
	/// </summary>
	public static int Main(string[] args)
	{
		string dataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "gamedata";
		bool offline = Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1";
		foreach (string arg in args)
		{
			if (arg == "--offline")
			{
				offline = true;
			}
			else
			{
				dataPath = arg;
			}
		}
		Directory.CreateDirectory(dataPath);
		Application.persistentDataPath = Path.GetFullPath(dataPath);
		Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;

		Player.Boot();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit")
			{
				break;
			}
			Player.Run(line, Console.Out);
		}
		return 0;
	}
}

/// <summary>
/// The commands of the start, one a line: tap NAME, drag X1 Y1 X2 Y2, down X Y, move X Y, up X Y,
/// key NAME, wait SECONDS, show.
/// </summary>
public static class Player
{
	#region Constants
	public const float STEP = 0.02f;
	/// <summary>
	/// Frames run after each input, so that a scene it loads is up and started.
	/// </summary>
	private const int SETTLE_FRAMES = 5;
	#endregion

	#region Methods - Public
	/// <summary>
	/// Registers the scenes and loads "Start", which opens the menu through the Loading scene.
	/// </summary>
	public static void Boot()
	{
		// The game keeps Preferences.xml in .NET's Personal folder ($HOME/Documents here), which
		// .NET reports as "" (the working folder) while it is missing.
		Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
		Scenes.Register();
		Application.LoadLevel("Start");
		Frames(SETTLE_FRAMES);
	}

	public static void Run(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		switch (words[0])
		{
			case "tap":
				GameObject target = FindActive(words[1]);
				if (target == null)
				{
					output.WriteLine("no active object " + words[1]);
					return;
				}
				Vector3 position = Camera.main.WorldToScreenPoint(target.GetComponent<Collider>().bounds.center);
				Pointer(true, position);
				Pointer(false, position);
				break;
			case "drag":
				Pointer(true, Pixel(words[1], words[2]));
				Pointer(true, Pixel(words[3], words[4]));
				Pointer(false, Pixel(words[3], words[4]));
				break;
			case "down":
			case "move":
			case "up":
				Pointer(words[0] != "up", Pixel(words[1], words[2]));
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				Frames(1);
				break;
			case "wait":
				Frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / STEP));
				return;
			case "show":
				output.Write(Show());
				return;
			default:
				output.WriteLine("unknown command " + words[0]);
				return;
		}
		Frames(SETTLE_FRAMES);
	}

	/// <summary>
	/// The scene's name, each active object with an enabled renderer or a text by its path with its
	/// text, sprite frame or line points, its direction when it isn't straight up and its sprite's x
	/// scale when it isn't 1, then the clips playing.
	/// </summary>
	public static string Show()
	{
		StringBuilder screen = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			GameObject gameObject = (GameObject)found;
			tk2dTextMesh textMesh = gameObject.GetComponent<tk2dTextMesh>();
			Renderer renderer = gameObject.GetComponent<Renderer>();
			if (textMesh != null)
			{
				screen.Append(Path(gameObject.transform) + " \"" + textMesh.text.Replace("\n", "\\n") + "\"\n");
			}
			else if (renderer != null && renderer.enabled)
			{
				tk2dBaseSprite sprite = gameObject.GetComponent<tk2dBaseSprite>();
				LineRenderer line = renderer as LineRenderer;
				screen.Append(Path(gameObject.transform)
					+ (sprite != null ? " #" + sprite.spriteId : "")
					+ (gameObject.transform.up != Vector3.up ? " up " + gameObject.transform.up : "")
					+ (sprite != null && sprite.scale.x != 1f ? " scale " + sprite.scale.x.ToString("0.##", CultureInfo.InvariantCulture) : "")
					+ (line != null ? " " + line.vertexCount + " points to " + line.GetPosition(line.vertexCount - 1) : "") + "\n");
			}
			AudioSource source = gameObject.GetComponent<AudioSource>();
			if (source != null && source.isPlaying && source.clip != null)
			{
				screen.Append("playing " + source.clip.name + (source.mute ? " (muted)" : "") + "\n");
			}
		}
		return screen.ToString();
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.QuitRequested; i++)
		{
			Engine.Frame(STEP);
		}
	}
	#endregion

	#region Methods - Private
	private static void Pointer(bool down, Vector3 position)
	{
		Engine.SetPointer(down, position);
		Frames(1);
	}

	private static Vector3 Pixel(string x, string y)
	{
		return new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), 0f);
	}

	/// <summary>
	/// The newest active object of that name with a collider: the one on the top layer.
	/// </summary>
	private static GameObject FindActive(string name)
	{
		UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
		for (int i = found.Length - 1; i >= 0; i--)
		{
			GameObject gameObject = (GameObject)found[i];
			if (gameObject.name == name && gameObject.GetComponent<Collider>() != null)
			{
				return gameObject;
			}
		}
		return null;
	}

	private static string Path(Transform transform)
	{
		return transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
	}
	#endregion
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The one engine world that the tests share, booted through the start with its data in a
/// temporary folder that is deleted at the end of the run.
/// </summary>
public static class World
{
	public static readonly string Folder = Path.Combine(Path.GetTempPath(), "artillery-tests-" + Environment.ProcessId);
	public static readonly StringWriter Log = new StringWriter();

	static World()
	{
		Directory.CreateDirectory(Folder);
		Environment.SetEnvironmentVariable("HOME", Folder);
		Application.persistentDataPath = Path.Combine(Folder, "boot");
		Console.SetOut(Log);
		Player.Boot();
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(Folder, true);
	}

	/// <summary>
	/// Boots the world once; what Boot logged stays in Log.
	/// </summary>
	public static void Boot()
	{
	}

	/// <summary>
	/// Plays the start's commands and returns what they print.
	/// </summary>
	public static string Run(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string command in commands)
		{
			Player.Run(command, output);
		}
		return output.ToString();
	}

	/// <summary>
	/// Loads a scene as the engine does, and lets it start.
	/// </summary>
	public static void Go(string scene)
	{
		Application.LoadLevel(scene);
		Player.Frames(5);
	}

	/// <summary>
	/// A new, empty data folder: no saved progress and no player prefs.
	/// </summary>
	public static void Fresh()
	{
		Application.persistentDataPath = Path.Combine(Folder, Guid.NewGuid().ToString("N"));
	}

	/// <summary>
	/// What the log received while the action ran.
	/// </summary>
	public static string Logged(Action action)
	{
		int start = Log.GetStringBuilder().Length;
		action();
		return Log.GetStringBuilder().ToString(start, Log.GetStringBuilder().Length - start);
	}
}

[CollectionDefinition("World", DisableParallelization = true)]
public class WorldCollection
{
}

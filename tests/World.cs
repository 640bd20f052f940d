using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The one engine world that the tests share, booted through the start in a temporary folder.
/// </summary>
public static class World
{
	public static readonly string Folder = Path.Combine(Path.GetTempPath(), "artillery-tests-" + Environment.ProcessId);
	public static readonly StringWriter Log = new StringWriter();

	static World()
	{
		Directory.CreateDirectory(Folder);
		Environment.SetEnvironmentVariable("HOME", Folder);
		Application.persistentDataPath = Folder;
		Console.SetOut(Log);
		Player.Boot();
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(Folder, true);
	}

	public static void Boot()
	{
	}
}

[CollectionDefinition("World", DisableParallelization = true)]
public class WorldCollection
{
}

[Collection("World")]
public class BootTest
{
	[Fact]
	public void BootOpensTheMenuAfterStartingTheServices()
	{
		World.Boot();
		Assert.Contains("AdMobAndroid.createBanner SMART_BANNER BottomCenter", World.Log.ToString());
		Assert.StartsWith("scene Menu", Player.Show());
	}
}

/*
 * Drives the booted game through scenes and scripted input, then checks the state of its managers,
 * saved files and timers rather than only the printed screen. The tests share the "World"
 * collection, so xUnit runs them one at a time. That matters because they change statics: the
 * layer stack, the cached Preferences instance, Time.timeScale and the trajectory preview flag.
 * The tests that change muted flags, Time.timeScale or the trajectory flag put them back in
 * finally blocks. Several tests begin with World.Fresh.
 */
using System.IO;
using System.Reflection;
using peldador.Utils;
using UnityEngine;
using Xunit;

[Collection("World")]
public class GameplayTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so the world is booted before every one.
	/// </summary>
	public GameplayTests()
	{
		World.Boot();
	}

	static GameManager Manager()
	{
		return ServiceManager.Instance.Get<GameManager>();
	}

	/// <summary>
	/// True when tapping the named size button logs a radius change, that is, when the tap got
	/// through every layer above the HUD.
	/// </summary>
	static bool Sized(string button)
	{
		return World.Logged(() => World.Run("tap " + button)).Contains("ChangedProjectileRadius");
	}

	[Fact]
	public void TouchGoesDownThroughNonModalLayersOnlyAndEndsWithItsLayer()
	{
		World.Go("Level3");
		int presses = 0;
		// The pop-up goes on a layer added as non-blocking, with a callback that counts presses of
		// its button.
		LayerManager.Instance.AddLayerOnTop(LayerManager.Layers.PopUp, false).GetComponent<PopUpBehaviour>().Activate("", "OK", 0, () => presses++);
		Player.Frames(2);
		Assert.True(Sized("ButtonSize1"));
		// A blocking layer on top stops the same kind of tap, and removing it lets taps through
		// again.
		LayerManager.Instance.AddLayerOnTop(LayerManager.Layers.PopUp, true);
		Assert.False(Sized("ButtonSize2"));
		LayerManager.Instance.RemoveTopLayer();
		Assert.True(Sized("ButtonSize2"));
		// The first pause tap goes to the pop-up and runs its callback without pausing. The
		// second, with the pop-up closed, pauses.
		World.Run("tap ButtonPause");
		Assert.Equal(1, presses);
		Assert.False(Manager().Paused);
		World.Run("tap ButtonPause");
		Assert.Equal(1, presses);
		Assert.True(Manager().Paused);
		Manager().Pause(false);
		Assert.DoesNotContain("PopUp/", World.Run("show"));
	}

	[Fact]
	public void MutedStateIsKeptAcrossRuns()
	{
		// Nulling this private static drops the cached preferences, so a component added next
		// reads what was saved, as on a new run.
		FieldInfo preferences = typeof(Preferences).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
		try
		{
			SoundManager.Instance.Muted = true;
			Assert.Contains("<SoundActivate>false", File.ReadAllText(Assert.Single(Directory.GetFiles(World.Folder, "Preferences.xml", SearchOption.AllDirectories))));
			preferences.SetValue(null, null);
			GameObject next = new GameObject("NextRun");
			// Music's saved muted flag comes back in a fresh effects manager, and below it works
			// the other way round: both kinds of sound share one saved switch.
			Assert.True(next.AddComponent<SoundFxManager>().Muted);
			SoundManager.Instance.Muted = false;
			SoundFxManager.Instance.Muted = true;
			preferences.SetValue(null, null);
			Assert.True(next.AddComponent<SoundManager>().Muted);
			Object.Destroy(next);
		}
		finally
		{
			SoundManager.Instance.Muted = false;
			SoundFxManager.Instance.Muted = false;
		}
	}

	[Fact]
	public void SchedulerCallsBackTheAskedTimesInScaledTime()
	{
		int calls = 0;
		// Cumulative frame counts 5, 15, 25, 35 and 85 must give 0, 1, 2, 3 and 3 calls: one more
		// for each further ten frames at half speed, and none after the third.
		Time.timeScale = 0.5f;
		try
		{
			GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, () => calls++, 3, 0.1f);
			int[] frames = { 5, 10, 10, 10, 50 };
			for (int i = 0; i < frames.Length; i++)
			{
				Player.Frames(frames[i]);
				Assert.Equal(System.Math.Min(i, 3), calls);
			}
		}
		finally
		{
			// timeScale is static, so it is restored for the other tests.
			Time.timeScale = 1f;
		}
	}

	[Fact]
	public void KillsMoveSharesAndAMixedShotScoresWithoutBonus()
	{
		World.Go("Level3");
		GameManager manager = Manager();
		GameObject.Find("Enemy3").GetComponent<Soldier>().Explode();
		// The expected values fit each kill moving 100/6 points to the other side from a 50/50
		// start. One enemy down gives 50 + 100/6 = 400/6; one of each is back to 50; three enemies
		// and two allies net one, 400/6 again.
		Assert.Equal(400f / 6, manager.mAlliesPercentage, 3);
		Assert.Equal(200f / 6, manager.mEnemiesPercentage, 3);
		GameObject.Find("Ally1").GetComponent<Soldier>().Explode();
		Assert.Equal(50f, manager.mAlliesPercentage, 3);
		Assert.Equal(50f, manager.mEnemiesPercentage, 3);
		World.Run("drag 300 450 315 605", "wait 2");
		Assert.Equal(new[] { 3, 2 }, new[] { manager.EnemiesKilled, manager.AlliesKilled });
		Assert.Equal(400f / 6, manager.mAlliesPercentage, 3);
		Assert.Equal(200f / 6, manager.mEnemiesPercentage, 3);
		// A shot that kills both sides scores 30, against 120 for the all-enemy shot in PlayTests.
		Assert.Equal(30, GameObject.Find("Level3").GetComponent<ScoreManager>().Score);
	}

	[Fact]
	public void BiggerRadiusIndexCatchesMoreSoldiers()
	{
		for (int index = 0; index < 3; index++)
		{
			World.Go("Level3");
			Manager().ChangeProjectileRadius(index);
			World.Run("drag 300 450 335 430", "wait 2");
			// The same drag kills one more ally for each step of radius index from 0 to 2.
			Assert.Equal(index + 1, Manager().AlliesKilled);
		}
	}

	[Fact]
	public void ProjectileFollowsTheFullPreviewArc()
	{
		// Active is a static property, saved here and put back in finally.
		PropertyInfo active = typeof(CompleteProjectileTrajectory).GetProperty("Active");
		object was = active.GetValue(null);
		try
		{
			World.Fresh();
			CompleteProjectileTrajectory.Activate();
			World.Go("Level3");
			Manager().ChangeProjectileRadius(0);
			Collider[] caught = null;
			Manager().ProjectileExploded += affected => caught = affected;
			BoxCollider probe = null;
			float[] xs = { 300, 208, 335, 335 }, ys = { 300, 438, 565, 565 };
			// The pointer is down for three frames at the listed pixels, then up on the fourth at
			// the last held spot. Just before release, a small box is placed at the aim line's
			// last vertex.
			for (int i = 0; i < 4; i++)
			{
				if (i == 3)
				{
					LineRenderer line = GameObject.Find("AimParabolaComponent").GetComponent<LineRenderer>();
					probe = new GameObject("Probe").AddComponent<BoxCollider>();
					probe.transform.position = line.GetPosition(line.vertexCount - 1);
					probe.size = Vector3.one * 0.05f;
				}
				Engine.SetPointer(i < 3, new Vector3(xs[i], ys[i], 0f));
				Player.Frames(1);
			}
			World.Run("wait 2");
			// The shot must land at the preview's end: the box there has to be among the colliders
			// passed to ProjectileExploded.
			Assert.True(probe.transform.position.x > 0f);
			Assert.Contains(probe, caught);
		}
		finally
		{
			active.SetValue(null, was);
		}
	}

	[Fact]
	public void LevelEndsByLastShotOrByAnEmptiedSide()
	{
		World.Fresh();
		const string MISS = "drag 300 450 110 340", KILL = "drag 300 450 380 610";
		string[] none = new string[0], both = { "Enemy", "Ally" };
		// Each row holds the shots fired, the sides emptied by explosions and the expected win.
		// Three misses lose and a hit with the last shot wins. Emptying the allies loses even when
		// the enemies are emptied too.
		foreach ((string[] shots, string[] killed, bool won) in new[]
		{
			(new[] { MISS, MISS, MISS }, none, false),
			(new[] { MISS, MISS, KILL }, none, true),
			(new[] { MISS, MISS, MISS }, both, false),
			(none, new[] { "Ally" }, false),
			(none, new[] { "Enemy" }, true),
			(none, both, false),
		})
		{
			World.Go("Level3");
			foreach (string shot in shots)
			{
				World.Run(shot, "wait 0.5");
			}
			foreach (string side in killed)
			{
				for (int i = 1; i <= 3; i++)
				{
					GameObject.Find(side + i).GetComponent<Soldier>().Explode();
				}
			}
			// Shots remain only when none were fired, so three shots use them all.
			Assert.Equal(shots.Length == 0, Manager().mCurrentCannon.RemainingShots > 0);
			// The end is not immediate; it comes within the five-second wait, along with the win
			// or loss music.
			Assert.False(Manager().Finished);
			Assert.Contains("playing " + (won ? "Vitoria" : "Derrota") + "\n", World.Run("wait 5", "show"));
			Assert.True(Manager().Finished);
			Assert.Equal(won, Manager().IsLevelSucessful);
		}
	}

	[Fact]
	public void SaveProgressKeepsBestStarsAndUnlocksTheNextUpToTheLast()
	{
		World.Fresh();
		World.Go("Level3");
		GameManager manager = Manager();
		manager.SaveProgress(3);
		manager.SaveProgress(1);
		// An empty scene is registered so that a progress save can run as level 39.
		Engine.RegisterScene("Level39", () => { });
		World.Go("Level39");
		manager.SaveProgress(2);
		// Reloads from the saved file so the checks see stored data, not memory.
		GameData.LoadDataFromXML();
		// Level n sits at index n - 1. Saving 3 and then 1 stars keeps 3 for level 3, unlocks
		// level 4 and leaves 5 locked. Level 39 with 2 stars unlocks level 40, and the slice from
		// 38 holding two entries shows that 40 is the last.
		Assert.Equal(new[] { Enums.LevelStates.Unlocked_ThreeStars, Enums.LevelStates.Unlocked_NoStars, Enums.LevelStates.Locked },
			GameData.GetInstance().levelStates[2..5]);
		Assert.Equal(new[] { Enums.LevelStates.Unlocked_TwoStars, Enums.LevelStates.Unlocked_NoStars }, GameData.GetInstance().levelStates[38..]);
	}

	[Fact]
	public void LockedBadgeTakesNoPress()
	{
		World.Fresh();
		World.Go("Menu");
		// Tapping the locked level 2 badge must leave the menu loaded.
		World.Run("tap ButtonPlay", "tap Level2", "wait 0.5");
		Assert.Equal("Menu", Application.loadedLevelName);
		GameData.GetInstance().SetLevelState(2, Enums.LevelStates.Unlocked_NoStars);
		GameObject.Find("Level2").GetComponent<LevelBadge>().NumeroFase = 2;
		World.Run("tap Level2", "wait 0.5");
		Assert.Equal("Level2", Application.loadedLevelName);
	}
}

/*
 * Plays the game through text commands and checks what the "show" command prints, what the call
 * log records and what lands in saved files. The printed screen starts with the scene, then lists
 * object paths followed by a number after # or by quoted text, plus lines such as "playing
 * GameMusic". The tests match on these pieces. Like GameplayTests, they belong to the "World"
 * collection, so the two classes never run in parallel, and the constructor boots the world before
 * each test.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// What a player does, played through the start's commands.
/// </summary>
[Collection("World")]
public class PlayTests
{
	/// <summary>
	/// Both drags start from the same pixel. In Level3, Shot kills every enemy and spares Ally3,
	/// while AtAllies kills the allies and loses.
	/// </summary>
	const string Shot = "drag 300 450 380 610", AtAllies = "drag 300 450 317 547";

	public PlayTests()
	{
		World.Boot();
	}

	static string Show()
	{
		return World.Run("show");
	}

	/// <summary>
	/// A tap of one frame down and one up, without the start's settling frames, so that a pop-up
	/// answered on the next frame is still seen.
	/// </summary>
	static string Press(string name)
	{
		// Aims at the centre of the object's collider bounds, turned into screen pixels.
		Vector3 at = Camera.main.WorldToScreenPoint(GameObject.Find(name).GetComponent<Collider>().bounds.center);
		Engine.SetPointer(true, at);
		Player.Frames(1);
		Engine.SetPointer(false, at);
		Player.Frames(1);
		return Player.Show();
	}

	[Fact]
	public void BootStartsServicesInOrderThenMenu()
	{
		string log = World.Log.ToString();
		int last = -1;
		// Each call's first position in the log must come after the previous call's. Starting at
		// -1 also makes every call required, and the call's text is the failure message.
		foreach (string call in new[] { "AdMobAndroid.createBanner SMART_BANNER", "HeyzapAds.start", "FlurryAndroid.onStartSession", "Unibiller.Initialise" })
		{
			Assert.True(log.IndexOf(call) > last, call);
			last = log.IndexOf(call);
		}
		World.Fresh();
		// After World.Fresh, loading Start must create the banner again and end in the menu.
		Assert.Contains("AdMobAndroid.createBanner", World.Logged(() => World.Go("Start")));
		string menu = Show();
		Assert.StartsWith("scene Menu\n", menu);
		Assert.Contains("MenuHUD/ButtonPlay #0\nMenuHUD/ButtonRestorePurchases #0\n", menu);
	}

	[Fact]
	public void MenuPlaysMusicAndEscapeAsksToQuit()
	{
		World.Go("Menu");
		Assert.Contains("playing MenuMusic", Show());
		// Escape opens the two-button quit pop-up, with YES on Button1 and NO on Button2.
		string popUp = World.Run("key Escape", "show");
		Assert.Contains("PopUp2Btn/Description \"ARE YOU SURE YOU\\nWANT TO QUIT THE GAME?\"", popUp);
		Assert.Contains("Button1Text \"YES\"", popUp);
		Assert.Contains("Button2Text \"NO\"", popUp);
		Assert.DoesNotContain("PopUp2Btn", World.Run("tap Button2", "show"));
		Assert.False(Engine.QuitRequested);
		World.Run("key Escape", "tap Button1");
		bool quit = Engine.QuitRequested;
		// Cleared before the assert so that a failure does not leave the flag set for later tests.
		Engine.QuitRequested = false;
		Assert.True(quit);
	}

	[Fact]
	public void LevelListPagesBadgesAndOpensLevels()
	{
		World.Fresh();
		World.Go("Menu");
		string page = World.Run("tap ButtonPlay", "show");
		// The number after # follows the level state: level 2 shows 4 while locked and 2 once set
		// to two stars.
		Assert.Contains("LevelSelect/Level1 #0\nLevelSelect/Level1/Number \"1\"\nLevelSelect/Level2 #4\nLevelSelect/Level2/Number \"2\"\n", page);
		Assert.Contains("LevelSelect/Level10/Number \"10\"", page);
		Assert.DoesNotContain("ButtonPrev", page);
		// Page two shows levels 11 to 20 and hides Next and Back. Prev returns to page one, and
		// Back returns to the menu.
		page = World.Run("tap ButtonNext", "show");
		Assert.Contains("LevelSelect/Level1 #4\nLevelSelect/Level1/Number \"11\"\n", page);
		Assert.Contains("LevelSelect/Level10/Number \"20\"", page);
		Assert.DoesNotContain("ButtonNext", page);
		Assert.DoesNotContain("ButtonBack", page);
		Assert.Contains("Level1/Number \"1\"\n", World.Run("tap ButtonPrev", "show"));
		page = World.Run("tap ButtonBack", "show");
		Assert.Contains("MenuHUD/ButtonPlay", page);
		Assert.DoesNotContain("LevelSelect", page);
		GameData.GetInstance().SetLevelState(2, Enums.LevelStates.Unlocked_TwoStars);
		Assert.Contains("LevelSelect/Level2 #2\n", World.Run("tap ButtonPlay", "show"));
		// The locked level 3 keeps the menu, the now unlocked level 2 loads, and level 1 goes to
		// the tutorial scene first.
		Assert.StartsWith("scene Menu\n", World.Run("tap Level3", "show"));
		Assert.StartsWith("scene Level2\n", World.Run("tap Level2", "show"));
		World.Go("Menu");
		Assert.StartsWith("scene Tutorial\n", World.Run("tap ButtonPlay", "tap Level1", "show"));
	}

	[Fact]
	public void TutorialPlayOpensLevel1()
	{
		World.Go("Tutorial");
		Assert.StartsWith("scene Level1\n", World.Run("tap ButtonPlay", "show"));
	}

	[Fact]
	public void TutorialPopUpShowsUntilItsLevelIsWon()
	{
		World.Fresh();
		World.Go("Level2");
		// Level 2's tutorial pop-up shows on every visit until the level is won, and the win saves
		// it to PlayerPrefs as viewed.
		Assert.Contains("TutorialPopup/ButtonOk", Show());
		Assert.DoesNotContain("TutorialPopup", World.Run("tap ButtonOk", "show"));
		World.Go("Level2");
		Assert.Contains("TutorialPopup/FundoMira", Show());
		Assert.Contains("EndLevel/Stars3", World.Run("tap ButtonOk", Shot, "wait 5", "show"));
		Assert.Contains("IsTutorialViewedMIRA=1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
		World.Go("Level2");
		Assert.DoesNotContain("TutorialPopup", Show());
	}

	[Fact]
	public void HeldDragTurnsCannonAndDrawsArc()
	{
		World.Go("Level3");
		// While the pointer is held, the cannon points up at about 45 degrees and the arc is
		// drawn. The arc's end point depends on whether the full trajectory preview is active.
		string screen = World.Run("down 300 450", "move 380 610", "show");
		Assert.Contains("\nCannon #0 up (0.7, 0.7, 0.0)\n", screen);
		Assert.Matches("\nAimParabolaComponent [0-9]{2,3} points to " + (CompleteProjectileTrajectory.Active ? "\\(4\\.1, -0\\.5," : "\\(-0\\.3, 2\\.1,"), screen);
		// Releasing the pointer hides the arc.
		Assert.DoesNotContain("AimParabolaComponent", World.Run("up 380 610", "show"));
	}

	[Fact]
	public void ShotKillsEnemiesAndUpdatesHud()
	{
		World.Go("Level3");
		Assert.Contains("HUD/Star3", Show());
		string screen = World.Run(Shot, "wait 5", "show");
		// One of three bombs is used, all enemies are dead, the green bar is full, the red bar is
		// empty and the score is 120.
		Assert.Contains("NumBombas \"2\"", screen);
		Assert.Contains("Ally3", screen);
		Assert.DoesNotContain("Enemy", screen);
		Assert.DoesNotContain("HUD/Star", screen);
		Assert.Equal(1f, GameObject.Find("HUD/BarraVerde/Sprite").GetComponent<tk2dSprite>().scale.x, 3);
		Assert.Equal(0f, GameObject.Find("HUD/BarraVermelha/Sprite").GetComponent<tk2dSprite>().scale.x, 3);
		Assert.Equal(120, ((ScoreManager)Object.FindObjectsOfType(typeof(ScoreManager))[0]).Score);
	}

	[Fact]
	public void SizeOneMarksItselfAndKillsFewerEnemies()
	{
		World.Go("Level3");
		string screen = World.Run("tap ButtonSize1", "show");
		// The chosen size button loses its BlankButton child while the other two keep theirs.
		Assert.DoesNotContain("ButtonSize1/BlankButton", screen);
		Assert.Contains("HUD/ButtonSize2/BlankButton\n", screen);
		Assert.Contains("HUD/ButtonSize3/BlankButton\n", screen);
		// The smaller radius leaves an enemy alive: two of three are killed.
		Assert.Contains("Enemy", World.Run(Shot, "wait 5", "show"));
		Assert.Equal(2, ServiceManager.Instance.Get<GameManager>().EnemiesKilled);
	}

	[Fact]
	public void WinSavesStarsAndUnlocksNextLossShowsNone()
	{
		World.Fresh();
		World.Go("Level3");
		string screen = World.Run(Shot, "wait 5", "show");
		Assert.Contains("EndLevel/ButtonNext #0", screen);
		Assert.Contains("EndLevel/Stars1 #0\nEndLevel/Stars2 #0\nEndLevel/Stars3 #0\n", screen);
		// Reloading from file shows level 3 at three stars, level 4 unlocked and level 5 still
		// locked.
		GameData.LoadDataFromXML();
		Assert.Equal(Enums.LevelStates.Unlocked_ThreeStars, GameData.GetInstance().GetLevelState(3));
		Assert.Equal(Enums.LevelStates.Unlocked_NoStars, GameData.GetInstance().GetLevelState(4));
		Assert.Equal(Enums.LevelStates.Locked, GameData.GetInstance().GetLevelState(5));
		Assert.StartsWith("scene Level4\n", World.Run("tap ButtonNext", "show"));
		// In level 4 the shot at the allies loses: a retry is offered, with no stars and no next
		// button.
		screen = World.Run(AtAllies, "wait 5", "show");
		Assert.Contains("EndLevel/ButtonRetry", screen);
		Assert.DoesNotContain("EndLevel/Stars", screen);
		Assert.DoesNotContain("EndLevel/ButtonNext", screen);
		Assert.DoesNotContain("Ally", screen);
	}

	[Fact]
	public void PauseStopsTimeTogglesSoundAndRestartCountsLoss()
	{
		World.Go("Level3");
		// Starts unmuted so the toggles below go first to muted, then back to unmuted.
		SoundManager.Instance.Muted = SoundFxManager.Instance.Muted = false;
		// The first saved preferences file, read after each toggle.
		string preferences = Directory.GetFiles(World.Folder, "Preferences.xml", SearchOption.AllDirectories)[0];
		Assert.Contains("Pause/ButtonSound", World.Run("tap ButtonPause", "show"));
		// Pausing stops time; resuming sets timeScale back to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("playing GameMusic (muted)\n", World.Run("tap ButtonSound", "show"));
		Assert.Contains("<SoundActivate>false</SoundActivate>", File.ReadAllText(preferences));
		Assert.Contains("playing GameMusic\n", World.Run("tap ButtonSound", "show"));
		Assert.Contains("<SoundActivate>true</SoundActivate>", File.ReadAllText(preferences));
		Assert.DoesNotContain("Pause/", World.Run("tap ButtonPlay", "show"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Pause/ButtonPlay", World.Run("key Escape", "show"));
		Assert.Equal(0f, Time.timeScale);
		World.Run("tap ButtonPlay");
		// Restarting from pause counts one more loss for the session.
		int losses = EndLevel.mSessionLosses;
		Assert.StartsWith("scene Level3\n", World.Run("tap ButtonRestart", "show"));
		Assert.Equal(losses + 1, EndLevel.mSessionLosses);
	}

	[Fact]
	public void RestoreAndNoAdsPurchaseShowTheirPopUps()
	{
		World.Fresh();
		World.Go("Menu");
		// Press catches the in-progress pop-up before the result replaces it a moment later.
		Assert.Contains("PopUp/Description \"RESTORING...\"", Press("ButtonRestorePurchases"));
		Assert.Contains("PopUp/Description \"RESTORATION SUCCESSFUL\"", World.Run("wait 0.1", "show"));
		World.Go("Level3");
		World.Run(Shot, "wait 5");
		// No Ads on the level's end screen. The first purchase fails because nothing is marked
		// bought. After it is dismissed, marking NoAds bought destroys the banner and the purchase
		// succeeds.
		Assert.Contains("\"PURCHASING...\"", Press("ButtonNoAds"));
		Assert.Contains("\"PURCHASE FAILED\"", World.Run("wait 0.1", "show"));
		World.Run("tap Button");
		Assert.Contains("\"PURCHASING...\"", Press("ButtonNoAds"));
		Assert.Contains("AdMobAndroid.destroyBanner", World.Logged(() => Unibiller.MarkBought("NoAds")));
		Assert.Contains("\"PURCHASE SUCCESSFUL\"", World.Run("wait 0.1", "show"));
		// The ads flag is set and also saved to PlayerPrefs.
		Assert.True(AdActivationManager.Instance.AdsDisabled);
		Assert.Contains("AdsDisabled=1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
		World.Fresh();
	}

	[Fact]
	public void LossShowsAnInterstitialAtMostOnceAMinute()
	{
		World.Fresh();
		Assert.NotNull(ChartboostCaller.Instance);
		World.Go("Level3");
		// The wait puts the first loss more than a minute into the run, so the loss shows an
		// interstitial, and the next one is fetched within 15 seconds.
		World.Run("wait 61");
		Assert.Contains("HZInterstitialAd.show", World.Logged(() => World.Run(AtAllies, "wait 5")));
		Assert.Contains("HZInterstitialAd.fetch", World.Logged(() => World.Run("wait 15")));
		World.Go("Level3");
		// A loss about 20 to 25 seconds after that show gets no interstitial.
		Assert.DoesNotContain("HZInterstitialAd.show", World.Logged(() => World.Run(AtAllies, "wait 5")));
		World.Go("Level3");
		World.Run("wait 45");
		// With 45 more seconds, roughly 65 seconds of waits have passed since the first show, so a
		// loss shows one again.
		Assert.Contains("HZInterstitialAd.show", World.Logged(() => World.Run(AtAllies, "wait 5")));
	}
}

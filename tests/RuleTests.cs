/*
 * Drives the game's rules through the shared engine world and checks them from printed screens and
 * captured log lines. The rules covered are purchase pop-ups, the trajectory offer after losses,
 * the enjoyment prompt, interstitial timing, the drag threshold, the aim preview, saved level
 * states, level-select numbering and the level number. Tests act through World.Go, World.Run and
 * World.Logged. Tests that change shared statics (reachability, player prefs, private fields set
 * by reflection) put them back in finally blocks, because later tests run in the same world.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using peldador.Ads;
using UnityEngine;
using Xunit;
using States = Enums.LevelStates;

/// <summary>
/// Joins the collection whose definition disables parallelization, so these tests never run
/// alongside the utility tests on the same static world.
/// </summary>
[Collection("World")]
public class RuleTests
{
	/// <summary>
	/// Drag commands for the command runner; Play uses WIN, and the offer test uses LOSE to lose a
	/// level on purpose.
	/// </summary>
	const string WIN = "drag 300 450 380 610", LOSE = "drag 300 450 300 520";
	/// <summary>
	/// Reaches non-public static and instance members, for the CacheValue call and the private
	/// fields read and written below.
	/// </summary>
	const BindingFlags HIDDEN = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

	public RuleTests()
	{
		World.Boot();
	}

	/// <summary>
	/// Undoes a complete-trajectory purchase for later tests. It writes 0 to the pref, then invokes
	/// the non-public static CacheValue reflectively with a null target and no arguments.
	/// </summary>
	static void TrajectoryOff()
	{
		PlayerPrefs.SetInt("CompleteProjectileTrajectory", 0);
		typeof(CompleteProjectileTrajectory).GetMethod("CacheValue", HIDDEN).Invoke(null, null);
	}

	/// <summary>
	/// Returns the screen text 5 s after a winning shot, where the end-of-level pop-ups appear.
	/// </summary>
	static string Play(string level)
	{
		World.Go(level);
		return World.Run(WIN, "wait 5", "show");
	}

	/// <summary>
	/// Steps one frame at a time, up to 800 frames, until an availability check shows in the log;
	/// the loop condition does all the work. This lines later waits up with a cache poll. If no
	/// check appears, the loop ends quietly and the timed assertions fail instead.
	/// </summary>
	static void UntilCache()
	{
		Assert.NotNull(ChartboostCaller.Instance);
		for (int i = 0; i < 800 && !World.Logged(() => Player.Frames(1)).Contains("HZInterstitialAd.isAvailable"); i++)
		{
		}
	}

	[Fact]
	public void PurchaseStatesAndPopUps()
	{
		// A fresh folder means no earlier purchase or prompt answer carries in.
		World.Fresh();
		World.Go("Menu");
		NetworkReachability reachability = Application.internetReachability;
		try
		{
			// While offline, both restore and purchase show NO CONNECTION, and the purchase never
			// reaches initiatePurchase; each pop-up is dismissed with Button.
			Application.internetReachability = NetworkReachability.NotReachable;
			Assert.Contains("PopUp/Description \"NO CONNECTION\"", World.Run("tap ButtonRestorePurchases", "show", "tap Button"));
			Assert.DoesNotContain("initiatePurchase", World.Logged(() => PurchaseManager.Instance.PurchaseProduct("Parabola")));
			Assert.Contains("\"NO CONNECTION\"", World.Run("show", "tap Button"));
			Application.internetReachability = reachability;

			// With no MarkBought, PURCHASING turns into PURCHASE FAILED within 0.1 s, replacing
			// the first pop-up and leaving the trajectory off.
			PurchaseManager.Instance.PurchaseProduct("Parabola");
			Assert.Contains("\"PURCHASING...\"", World.Run("show"));
			string screen = World.Run("wait 0.1", "show", "tap Button");
			Assert.Contains("\"PURCHASE FAILED\"", screen);
			Assert.DoesNotContain("PURCHASING", screen);
			Assert.False(CompleteProjectileTrajectory.Active);

			PurchaseManager.Instance.RestorePurchases();
			// A restore completed by MarkBought turns the trajectory on without the
			// PurchasedTrajectory event; only the fresh purchase below logs it.
			Assert.DoesNotContain("PurchasedTrajectory", World.Logged(() => Unibiller.MarkBought("Parabola")));
			Assert.True(CompleteProjectileTrajectory.Active);
			screen = World.Run("show");
			Assert.Contains("\"RESTORING...\"", screen);
			Assert.DoesNotContain("PURCHASE", screen);
			Assert.Contains("\"RESTORATION SUCCESSFUL\"", World.Run("wait 0.1", "show", "tap Button"));
			TrajectoryOff();

			PurchaseManager.Instance.PurchaseProduct("Parabola");
			Assert.Contains("FlurryAndroid.logEvent PurchasedTrajectory", World.Logged(() => Unibiller.MarkBought("Parabola")));
			Assert.True(CompleteProjectileTrajectory.Active);
			screen = World.Run("wait 0.1", "show", "tap Button");
			Assert.Contains("\"PURCHASE SUCCESSFUL\"", screen);
			Assert.DoesNotContain("PURCHASING", screen);

			// A second purchase call right after the first starts no second initiatePurchase, and
			// the screen shows CONNECTION ERROR.
			string log = World.Logged(() =>
			{
				PurchaseManager.Instance.PurchaseProduct("Parabola");
				PurchaseManager.Instance.PurchaseProduct("Parabola");
			});
			Assert.Contains("\"CONNECTION ERROR\"", World.Run("show"));
			Assert.Single(log.Split('\n'), line => line.StartsWith("Unibiller.initiatePurchase"));
			// Lets the pending purchase run its 0.1 s before the finally block restores state.
			World.Run("wait 0.1");
		}
		finally
		{
			// Runs even when an assertion throws partway through, so reachability and the purchase
			// never leak into other tests.
			Application.internetReachability = reachability;
			TrajectoryOff();
		}
	}

	[Fact]
	public void TrajectoryOfferAtThirdLossThenSixMore()
	{
		// The private static target is saved, then set to 3, and the session losses are set to 0,
		// so the first offer lands on the third loss.
		FieldInfo target = typeof(EndLevel).GetField("mSessionLossesCurrentTarget", HIDDEN);
		int losses = EndLevel.mSessionLosses, saved = (int)target.GetValue(null);
		EndLevel.mSessionLosses = 0;
		target.SetValue(null, 3);
		World.Fresh();
		try
		{
			World.Go("Level3");
			World.Run("wait 61");
			// An interstitial can be shown once 61 s have passed on the level.
			Assert.True(ChartboostCaller.Instance.ShowInterstitial());
			for (int loss = 1; loss <= 9; loss++)
			{
				string screen = World.Run(LOSE, "wait 5", "show");
				// The offer appears only on losses 3 and 9: after the target of 3 is met and
				// declined, the next one comes six losses later.
				Assert.Equal(loss == 3 || loss == 9, screen.Contains("BuyCompleteTrajectory/BtnYes"));
				if (loss == 3)
				{
					Assert.DoesNotContain("BuyCompleteTrajectory", World.Run("tap BtnNo", "show"));
				}
				// No retry after the ninth loss, which leaves that offer open for BtnYes.
				if (loss < 9)
				{
					World.Run("tap ButtonRetry");
				}
			}
			// Accepting starts the Parabola purchase; with no MarkBought it fails, closing the
			// offer and showing PURCHASE FAILED.
			string log = World.Logged(() => World.Run("tap BtnYes"));
			Assert.Contains("Unibiller.initiatePurchase Parabola", log);
			string end = World.Run("show");
			Assert.DoesNotContain("BuyCompleteTrajectory", end);
			Assert.Contains("\"PURCHASE FAILED\"", end);
		}
		finally
		{
			EndLevel.mSessionLosses = losses;
			target.SetValue(null, saved);
		}
	}

	[Fact]
	public void ReviewPromptOnceOnListedLevels()
	{
		World.Fresh();
		// Level12 never prompts. Level11 prompts, and after Button2 it stays silent, while Level16
		// still prompts.
		Assert.DoesNotContain("ENJOYING", Play("Level12"));
		Assert.Contains("PopUp2Btn/Description \"ARE YOU ENJOYING", Play("Level11"));
		World.Run("tap Button2");
		Assert.DoesNotContain("ENJOYING", Play("Level11"));
		Assert.Contains("ENJOYING", Play("Level16"));

		// In a second fresh folder, Button1 opens a URL, and after that Level16 no longer prompts
		// either.
		World.Fresh();
		Assert.Contains("ENJOYING", Play("Level11"));
		Assert.Contains("OpenURL: http://services.peldador.example/redirectme.php?appAlias=", World.Logged(() => World.Run("tap Button1")));
		Assert.DoesNotContain("ENJOYING", Play("Level16"));
	}

	[Fact]
	public void ChartboostCachesEvery15sAndShowsOneAMinute()
	{
		World.Fresh();
		World.Go("Menu");
		UntilCache();
		// Once aligned with a poll, the next check falls between 14.8 s and 15.2 s, which fits a
		// 15 s polling period.
		Assert.DoesNotContain("isAvailable", World.Logged(() => World.Run("wait 14.8")));
		Assert.Contains("HZInterstitialAd.isAvailable", World.Logged(() => World.Run("wait 0.4")));

		World.Run("wait 61");
		// Disabling ads blocks showing; writing 0 to the AdsDisabled pref allows it again.
		AdActivationManager.Instance.DisableAds();
		Assert.False(ChartboostCaller.Instance.ShowInterstitial());
		PlayerPrefs.SetInt("AdsDisabled", 0);
		Assert.True(ChartboostCaller.Instance.ShowInterstitial());
		// After a shown ad, a call at 59 s fails and one at 61 s succeeds; the failed call does
		// not restart the one-minute gap.
		World.Run("wait 59");
		Assert.False(ChartboostCaller.Instance.ShowInterstitial());
		World.Run("wait 2");
		Assert.True(ChartboostCaller.Instance.ShowInterstitial());
	}

	[Fact]
	public void InterstitialShowingClearsOnHideOrAfter10s()
	{
		World.Go("Menu");
		World.Run("wait 10");
		UntilCache();
		Assert.Contains("HZInterstitialAd.show", World.Logged(() => InterstitialManager.ShowInterstitial()));
		// The first call logs a show, and its showing flag is already cleared by the time it
		// returns.
		Assert.False(InterstitialManager.IsShowingInterstitial);
		World.Run("wait 10.1");
		// A call 10.1 s later logs no show but sets the flag. The flag is still set 9.9 s after
		// that call and cleared by 10.1 s.
		Assert.DoesNotContain("HZInterstitialAd.show", World.Logged(() => InterstitialManager.ShowInterstitial()));
		World.Run("wait 9.9");
		Assert.True(InterstitialManager.IsShowingInterstitial);
		World.Run("wait 0.2");
		Assert.False(InterstitialManager.IsShowingInterstitial);
	}

	[Fact]
	public void DragAtOrBelowThresholdFiresNothing()
	{
		World.Go("Level3");
		// A 39-unit drag leaves 3 bombs and a 41-unit drag spends one, so the firing threshold
		// sits between them.
		Assert.Contains("NumBombas \"3\"", World.Run("drag 80 310 119 310", "show"));
		Assert.Contains("NumBombas \"2\"", World.Run("drag 80 310 121 310", "show"));
	}

	/// <summary>
	/// Aims on Level3 and returns every vertex of the aim line, in order.
	/// </summary>
	static Vector3[] Preview()
	{
		World.Go("Level3");
		World.Run("drag 80 310 380 460");
		LineRenderer line = GameObject.Find("AimParabolaComponent").GetComponent<LineRenderer>();
		return Enumerable.Range(0, line.vertexCount).Select(line.GetPosition).ToArray();
	}

	[Fact]
	public void PreviewStopsAtApexUnlessCompleteTrajectory()
	{
		World.Fresh();
		Vector3[] arc = Preview();
		// Without the purchase, the preview ends at its highest point.
		Assert.True(arc.Length > 10);
		Assert.Equal(arc.Max(point => point.y), arc[^1].y);
		CompleteProjectileTrajectory.Activate();
		try
		{
			arc = Preview();
			// With the purchase, the arc passes the apex and comes down to a y between -0.5 and
			// -0.3, more than 1 below its peak.
			Assert.InRange(arc[^1].y, -0.5f, -0.3f);
			Assert.True(arc.Max(point => point.y) > arc[^1].y + 1f);
		}
		finally
		{
			TrajectoryOff();
		}
	}

	[Fact]
	public void GameDataRoundTripKeepsBestStates()
	{
		World.Fresh();
		GameData.LoadDataFromXML();
		// Loading in a fresh folder leaves exactly one XML file there.
		Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.xml"));
		GameData data = GameData.GetInstance();
		data.SetLevelState(1, States.Unlocked_ThreeStars);
		// The lower one-star state does not overwrite three stars; the expected array is 0-based,
		// so level n sits at index n - 1.
		data.SetLevelState(1, States.Unlocked_OneStar);
		data.SetLevelState(2, States.Unlocked_NoStars);
		data.SetLevelState(22, States.Unlocked_TwoStars);
		Serializador.SerializeGameDataToXML(data);
		GameData.LoadDataFromXML();
		States[] expected = Enumerable.Repeat(States.Locked, 40).ToArray();
		expected[0] = States.Unlocked_ThreeStars;
		// Level 21 is never set here, yet it reads back as Unlocked_NoStars.
		expected[1] = expected[20] = States.Unlocked_NoStars;
		expected[21] = States.Unlocked_TwoStars;
		// Loading replaces the singleton rather than refilling it.
		Assert.NotSame(data, GameData.GetInstance());
		Assert.Equal(expected, GameData.GetInstance().GetLevelStates());
	}

	[Fact]
	public void YellowLevelListNumbersBothPages()
	{
		World.Fresh();
		GameData.LoadDataFromXML();
		GameData.GetInstance().SetLevelState(21, States.Unlocked_ThreeStars);
		GameData.GetInstance().SetLevelState(32, States.Unlocked_OneStar);
		Serializador.SerializeGameDataToXML(GameData.GetInstance());
		World.Go("Menu");
		object hud = Object.FindObjectsOfType(typeof(MenuHUD))[0];
		// Reads the private level-select prefab from the menu and pushes it on top as a
		// yellow-campaign list.
		GameObject prefab = (GameObject)typeof(MenuHUD).GetField("_telaSelecaoFases", HIDDEN).GetValue(hud);
		LayerManager.Instance.RemoveTopLayer();
		LayerManager.Instance.AddLayerOnTop(prefab, true).GetComponent<LevelSelect>().CampaignType = Enums.InitialLevelNumberOfCampaign.Yellow;
		string page = World.Run("wait 0.1", "show");
		// Slots Level1 to Level10 show levels 21 to 30, and 31 to 40 after ButtonNext. The
		// trailing newline stops a value such as #3 from matching a longer one on the same line.
		foreach (string shown in new[] { "Fundo #9", "Level1 #3", "Level1/Number \"21\"", "Level2 #4", "Level10/Number \"30\"" })
		{
			Assert.Contains("LevelSelect/" + shown + "\n", page);
		}
		page = World.Run("tap ButtonNext", "show");
		foreach (string shown in new[] { "Level1 #4", "Level1/Number \"31\"", "Level2 #1", "Level10/Number \"40\"" })
		{
			Assert.Contains("LevelSelect/" + shown + "\n", page);
		}
	}

	[Fact]
	public void LevelNumberFromSceneName()
	{
		World.Go("Level12");
		Assert.Equal(12, Util.GetNumeroFase());
		Assert.Contains("LevelTitle \"LEVEL 12\"", World.Run("show"));
		World.Go("Menu");
		// Scenes not named LevelN give -1.
		Assert.Equal(-1, Util.GetNumeroFase());
	}
}

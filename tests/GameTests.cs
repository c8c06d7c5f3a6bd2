// What the game does, each part run through the host example as a player gives the commands,
// then the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each test drives the game through Play's text commands: frames, key, swipe, click, pref, send,
/// pause and resume. It then checks scene objects, PlayerPrefs and the logged output. The
/// properties below call Play.Find on every read, so after a level load they give the new scene's
/// component, or null while none exists.
/// </summary>
public class GameTests
{
	static FR_MainMenu Menu { get { return Play.Find<FR_MainMenu>(); } }
	static GameMenu Gui { get { return Play.Find<GameMenu>(); } }
	static playerMovement Movement { get { return Play.Find<playerMovement>(); } }
	static playerCollision Collision { get { return Play.Find<playerCollision>(); } }
	static generationManager Generation { get { return Play.Find<generationManager>(); } }

	/// <summary>Puts a clone of a pickup prefab in the runner's way and runs until it is taken.</summary>
	static void Take(Transform prefab)
	{
		// The clone is placed a quarter unit above and half a unit ahead of the runner. The five
		// frames that follow are expected to carry the runner into it.
		Object.Instantiate(prefab, Play.Runner.position + new Vector3(0, 0.25f, 0.5f), Quaternion.identity);
		Play.Run("frames 5");
	}

	/// <summary>Runs the game frame by frame, jumping the low bars and sliding under the high ones.</summary>
	static void Autopilot(float untilSeconds)
	{
		// The loop also ends once the movement component's gameOver field, read through
		// Play.Field, turns true. A crash therefore stops the autopilot before the deadline.
		while (Time.timeSinceLevelLoad < untilSeconds && !(bool)Play.Field(Movement, "gameOver"))
		{
			// Each pass sends exactly one command: a single frame unless a bar in range calls for
			// a key.
			string command = "frames 1";
			foreach (GameObject bar in UnityHost.Objects.Where(o => o.activeInHierarchy && o.name.EndsWith("Bar")))
			{
				// This is the gap between a bar and the runner. For example, a bar at z 12 and a
				// runner at z 10 give 12 - 0.1 - 10.2 = 1.7.
				float distance = bar.transform.position.z - 0.1f - (Play.Runner.position.z + 0.2f);
				// A low bar is jumped while the gap lies between 0.8 and 1.8, and a high bar is
				// slid under between 0.25 and 1.8. A gap of 1.7 triggers either one, while 0.5
				// triggers only a high bar. When several bars are in range, the last one
				// enumerated decides the command.
				if (distance < 1.8f && distance > (bar.name == "LowBar" ? 0.8f : 0.25f)) command = bar.name == "LowBar" ? "key Space" : "key S";
			}
			Play.Run(command);
		}
	}

	/// <summary>From a run, a step into the left lane in front of a pillar: the runner crashes.</summary>
	static void CrashIntoPillar() { Play.Game(370); Play.Run("key A", "frames 30"); }

	[Fact]
	public void Start_SignsInStartsTheSdkThenOpensTheMenu()
	{
		// One frame in, sign-in, the FacadeListener object, the SDK create call and the app id are
		// already expected in place.
		Play.Start("frames 1");
		Assert.True(GooglePlayManager.Instance.IsAuthenticated());
		Assert.NotNull(GameObject.Find("FacadeListener"));
		Assert.Contains("[android] com.h.a.z.u.Facade4Unity.OnCreate(UnityPlayerActivity)", Play.Output);
		Assert.Equal(1001, IvyConf.appId);
		// The menu must still be absent 46 frames in and present by 56.
		Play.Run("frames 45");
		Assert.Null(Menu);
		Play.Run("frames 10");
		Assert.NotNull(Menu);
	}

	[Fact]
	public void Characters_BoughtWithCoinsSelectedAndShownInTheRun()
	{
		// Coins is read with GetFloat, which gives 0 unless a float is stored under the key.
		Play.Start("frames 60", "pref Coins 1500.0", "click FR_MainMenu.OnPlayerClicked");
		Assert.Equal("1500", Menu.TotalCoins.text);
		Assert.Equal(1, Menu.characterSelection.alpha);
		// One step right shifts the row of characters by -2.5. Character 1 costs 1000 here, since
		// 1500 becomes 500.
		Play.Run("click FR_MainMenu.OnRightArrow", "frames 20", "click FR_MainMenu.CharacterBuyClicked");
		Assert.Equal(-2.5f, Menu.characters.position.x);
		Assert.Equal(1, Menu.characterNameSubPanels[1].alpha);
		Assert.Equal(1, PlayerPrefs.GetInt("Character1"));
		Assert.Equal(500f, PlayerPrefs.GetFloat("Coins"));
		Assert.True(Menu.CharacterSelect.activeSelf);
		// With 500 coins left, character 2 cannot be afforded. The not-enough panel shows, and
		// neither its flag nor the balance changes.
		Play.Run("click FR_MainMenu.CharacterSelectClicked", "click FR_MainMenu.OnRightArrow", "frames 20", "click FR_MainMenu.CharacterBuyClicked");
		Assert.Equal(1, Menu.notEnoughCoinsPanel.alpha);
		Assert.Equal(0, PlayerPrefs.GetInt("Character2"));
		Assert.Equal(500f, PlayerPrefs.GetFloat("Coins"));
		Play.Run("click FR_MainMenu.NotEnoughCoinsClose");
		Assert.Equal(0, Menu.notEnoughCoinsPanel.alpha);
		Assert.True(Menu.characterButtonsPanel.activeSelf);
		Play.Run("click FR_MainMenu.OnPlayerHomeClicked");
		Assert.Equal(1, Menu.buttonPanel_1.alpha);
		Assert.False(Menu.characters.gameObject.activeSelf);
		// The character chosen with Select is stored as Character. The runner then shows that
		// model and hides character 0.
		Play.Run("click FR_MainMenu.OnPlayClicked", "frames 1");
		Assert.Equal(1, PlayerPrefs.GetInt("Character"));
		Assert.True(Movement.characters[1].gameObject.activeSelf);
		Assert.False(Movement.characters[0].gameObject.activeSelf);
	}

	[Fact]
	public void Characters_ArrowsStopAtTheFirstAndTheLast()
	{
		Play.Start("frames 60", "click FR_MainMenu.OnPlayerClicked");
		Assert.Equal(0, Menu.leftArrow.alpha);
		Assert.Equal(1, Menu.rightArrow.alpha);
		// Six steps of 2.5 reach x -15. That is the last character, priced 6,000, so the right
		// arrow fades and the left one shows.
		for (int i = 0; i < 6; i++) Play.Run("click FR_MainMenu.OnRightArrow", "frames 20");
		Assert.Equal(-15f, Menu.characters.position.x);
		Assert.Equal(1, Menu.leftArrow.alpha);
		Assert.Equal(0, Menu.rightArrow.alpha);
		Assert.Equal("6,000", Menu.CharacterPrice.text);
		// Two left clicks inside one 20-frame wait are expected to land just one step back, at
		// -12.5.
		Play.Run("click FR_MainMenu.OnLeftArrow", "click FR_MainMenu.OnLeftArrow", "frames 20");
		Assert.Equal(-12.5f, Menu.characters.position.x);
	}

	[Fact]
	public void Settings_CreditsAndASoundToggleThatMutesTheRunner()
	{
		Play.Start("frames 60", "click FR_MainMenu.OnSettingsClicked");
		Assert.Equal(1, Menu.settingsPanel.alpha);
		Assert.Equal(0, Menu.buttonPanel_1.alpha);
		Play.Run("click FR_MainMenu.CreditsOpen");
		Assert.Equal(1, Menu.creditsPanel.alpha);
		Assert.Equal(0, Menu.settingsPanel.alpha);
		Play.Run("click FR_MainMenu.CreditsClose");
		Assert.Equal(0, Menu.creditsPanel.alpha);
		var seen = new System.Collections.Generic.List<int>();
		// Three toggles give 1, 0, 1, so each click flips the pref. The runner then starts with
		// volume 0 and logs its jump sound at that volume.
		for (int i = 0; i < 3; i++)
		{
			Play.Run("click FR_MainMenu.SoundToggle");
			seen.Add(PlayerPrefs.GetInt("SoundDisabled"));
		}
		Assert.Equal(new[] { 1, 0, 1 }, seen);
		Play.Run("click FR_MainMenu.OnSettingsCloseClicked");
		Assert.Equal(0, Menu.settingsPanel.alpha);
		Assert.Equal(1, Menu.buttonPanel_1.alpha);
		Play.Run("click FR_MainMenu.OnPlayClicked", "frames 1");
		Assert.Equal(0f, Play.Runner.GetComponent<AudioSource>().volume);
		Assert.Contains("[audio] jump at volume 0", Play.Run("key Space"));
	}

	[Fact]
	public void Upgrades_FromTheMenuRaiseLevelsAndBuyCartsAndHearts()
	{
		Play.Start("frames 60", "pref Coins 7000.0", "click FR_MainMenu.OnUpgradesClicked");
		var upgrades = Menu.GetComponent<UpgradeMenu>();
		Assert.Equal(1, Menu.upgradesPanel.alpha);
		Assert.Equal("800", upgrades.Upgrade1Price.text);
		// Upgrade1 costs 800 and then 1600, Upgrade5 costs 100, and Upgrade6 is refused with 4500
		// left. So 7000 - 2500 = 4500 remain, and Upgrade1's next price is 3200.
		Play.Run("click FR_MainMenu.Upgrade1", "click FR_MainMenu.Upgrade1", "click FR_MainMenu.Upgrade5", "click FR_MainMenu.Upgrade6");
		Assert.Equal(2, PlayerPrefs.GetInt("Upgrade1"));
		Assert.Equal("3200", upgrades.Upgrade1Price.text);
		Assert.True(upgrades.Upgrade1Notch[1].gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("Upgrade5"));
		Assert.Equal(0, PlayerPrefs.GetInt("Upgrade6"));
		Assert.Equal(7000f - 800 - 1600 - 100, PlayerPrefs.GetFloat("Coins"));
		Assert.Equal("4500", upgrades.totalCoins.text);
		Play.Run("click FR_MainMenu.OnUpgradesClose");
		Assert.Equal(0, Menu.upgradesPanel.alpha);
		Assert.Equal(1, Menu.buttonPanel_1.alpha);
		// Opening and closing upgrades from the character screen must bring the character name
		// back.
		Play.Run("click FR_MainMenu.OnPlayerClicked", "click FR_MainMenu.OnUpgradesClicked", "click FR_MainMenu.OnUpgradesClose");
		Assert.True(Menu.characterNameTransform.gameObject.activeSelf);
	}

	[Fact]
	public void Upgrades_FromTheScoreScreen()
	{
		CrashIntoPillar();
		Play.Run("frames 80", "pref Coins 6000.0", "click GameMenu.OnUpgradesClicked");
		Assert.Equal(1, Gui.upgradeScreen.alpha);
		Assert.Equal(0, Gui.scoreScreen.alpha);
		// Level one of Upgrade6 and Upgrade3 together cost 6000 - 200 = 5800. Closing the upgrades
		// returns to the score screen.
		Play.Run("click GameMenu.Upgrade6", "click GameMenu.Upgrade3", "click GameMenu.OnUpgradesClose");
		Assert.Equal(1, PlayerPrefs.GetInt("Upgrade6"));
		Assert.Equal(1, PlayerPrefs.GetInt("Upgrade3"));
		Assert.Equal("200", Gui.totalCoins.text);
		Assert.Equal(1, Gui.scoreScreen.alpha);
	}

	[Fact]
	public void Upgrades_PriceDoublesPerLevelUpToTheMaxAndTooFewCoinsBuyNothing()
	{
		// The price is 800 doubled once per level owned: Upgrade2 at level 3 shows 800 × 8 = 6400.
		// Upgrade4 at level 5 shows Maxed. With 6399 coins neither click buys anything.
		Play.Start("frames 60", "pref Upgrade2 3", "pref Upgrade4 5", "pref Coins 6399.0", "click FR_MainMenu.OnUpgradesClicked");
		var upgrades = Menu.GetComponent<UpgradeMenu>();
		Assert.Equal("6400", upgrades.Upgrade2Price.text);
		Assert.Equal("Maxed", upgrades.Upgrade4Price.text);
		Play.Run("click FR_MainMenu.Upgrade2", "click FR_MainMenu.Upgrade4");
		Assert.Equal(3, PlayerPrefs.GetInt("Upgrade2"));
		Assert.Equal(6399f, PlayerPrefs.GetFloat("Coins"));
		// Exactly 6400 is enough for Upgrade2, leaving 0 and a next price of 12800. Upgrade4 stays
		// at 5.
		Play.Run("pref Coins 6400.0", "click FR_MainMenu.OnUpgradesClicked", "click FR_MainMenu.Upgrade2", "click FR_MainMenu.Upgrade4");
		Assert.Equal(4, PlayerPrefs.GetInt("Upgrade2"));
		Assert.Equal(5, PlayerPrefs.GetInt("Upgrade4"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("Coins"));
		Assert.Equal("12800", upgrades.Upgrade2Price.text);
	}

	[Fact]
	public void Store_PurchasesReachBillingWhichAnswersUnpaid()
	{
		Play.Start("frames 60", "pref Coins 10.0", "click FR_MainMenu.OnShopClicked");
		Assert.Equal(1, Menu.storePanel.alpha);
		// Each of the five coin packs logs an unpaid purchase of its own SKU. No coins are added,
		// and the listener keeps the last SKU asked for.
		string said = Play.Run("click FR_MainMenu.OnCoinStag1Clicked", "click FR_MainMenu.OnCoinStag2Clicked", "click FR_MainMenu.OnCoinStag3Clicked", "click FR_MainMenu.OnCoinStag4Clicked", "click FR_MainMenu.OnCoinStag5Clicked");
		foreach (string sku in new[] { "100000", "200000", "400000", "800000", "1200000" }) Assert.Contains("[billing] purchase of fr_cp." + sku + ": unpaid", said);
		Assert.Equal("fr_cp.1200000", Assets.Plugins.GoogleIAB.example.GoogleIABEventListener.productID);
		Assert.Equal(10f, PlayerPrefs.GetFloat("Coins"));
		Play.Run("click FR_MainMenu.OnShopClose");
		Assert.Equal(0, Menu.storePanel.alpha);
		// Trying to buy a character that is too dear and then pressing Buy Coins must open the
		// store with the warning panel closed.
		Play.Run("click FR_MainMenu.OnPlayerClicked", "click FR_MainMenu.OnRightArrow", "frames 20", "click FR_MainMenu.CharacterBuyClicked", "click FR_MainMenu.OnCoinsBuyClicked");
		Assert.Equal(1, Menu.storePanel.alpha);
		Assert.Equal(0, Menu.notEnoughCoinsPanel.alpha);
	}

	[Fact]
	public void PlayGamesButtons_ShowAchievementsAndTheLeaderboardWhenSignedIn()
	{
		Play.Start("frames 60");
		Assert.Contains("[play games] achievements:", Play.Run("click FR_MainMenu.OnAchievementClicked"));
		Assert.Contains("[play games] leaderboard:", Play.Run("click FR_MainMenu.OnTwitterClicked"));
		// After these buttons the base panel's collider is expected to be off.
		Assert.False(Menu.basePanel.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void Quit_EscapeInTheBaseMenuReachesTheSdkAndNotElsewhere()
	{
		Play.Start("frames 60", "click FR_MainMenu.OnSettingsClicked");
		// With settings open, Escape must not reach the SDK's quit call.
		Assert.DoesNotContain("OnQuit", Play.Run("key Escape"));
		Play.Run("click FR_MainMenu.OnSettingsCloseClicked");
		// Back in the base menu, Escape reaches the SDK's quit call, which answers false.
		Assert.Contains("[android] com.h.a.z.u.Facade4Unity.OnQuit() -> false", Play.Run("key Escape"));
		// No on the quit panel hides it and turns the base panel's collider back on.
		Play.Run("click FR_MainMenu.OnAchievementClicked", "click FR_MainMenu.OnQuitNoClicked");
		Assert.Equal(0, Menu.quitConfirmationPanel.alpha);
		Assert.True(Menu.basePanel.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void FreeCoins_AVideoRewardAddsItsCoinsInTheMenuAndOnTheScoreScreen()
	{
		Play.Start("frames 60", "pref Coins 5.0");
		Assert.Contains("Facade4Unity.ShowFreeCoin()", Play.Run("click FR_MainMenu.OnVideoAdClicked"));
		// The reward arrives as a GetFreeGoldSuccess message of 250 sent to FacadeListener, so 5 +
		// 250 = 255.
		Play.Run("send FacadeListener GetFreeGoldSuccess 250");
		Assert.Equal(255f, PlayerPrefs.GetFloat("Coins"));
		CrashIntoPillar();
		Play.Run("frames 80");
		float before = PlayerPrefs.GetFloat("Coins");
		// On the score screen the same reward adds to the saved balance and to the coins text
		// shown.
		Assert.Contains("Facade4Unity.ShowFreeCoin()", Play.Run("click GameMenu.OnVideoAdClicked", "send FacadeListener GetFreeGoldSuccess 250"));
		Assert.Equal(before + 250, PlayerPrefs.GetFloat("Coins"));
		Assert.Equal((before + 250).ToString(), Gui.totalCoins.text);
	}

	[Fact]
	public void Links_OpenTheStorePagesAndCloseTheAd()
	{
		Play.Start("frames 60");
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.AlvaNo.FamilyRun&hl=en", Play.Run("click FR_MainMenu.OnRateClicked"));
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.AlvaNo.RockingRunners&hl=en", Play.Run("click FR_MainMenu.OnSpaceRemnatClicked"));
		Play.Run("click FR_MainMenu.OnSR_CloseClicked");
		// Closing the ad hides the SR_Ad object. The Rate button in the game opens the same page
		// as in the menu.
		Assert.False(Menu.SR_Ad.activeSelf);
		Play.Run("click FR_MainMenu.OnPlayClicked", "frames 1");
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.AlvaNo.FamilyRun&hl=en", Play.Run("click GameMenu.OnRateClicked"));
	}

	[Fact]
	public void Play_LoadsTheGameWhichAsksForABottomBanner()
	{
		Play.Start("frames 60", "click FR_MainMenu.StartGame");
		// The game scene's first frame asks the SDK for its banner ad.
		Assert.Contains("[android] com.h.a.z.u.Facade4Unity.ShowAd(1, 8)", Play.Run("frames 1"));
		Assert.NotNull(Gui);
		// Play.Start begins a new session, this time entering the game through the Play button.
		Play.Start("frames 60", "click FR_MainMenu.OnPlayClicked", "frames 1");
		Assert.NotNull(Movement);
	}

	[Fact]
	public void Run_PipesAheadCoinPathsPowerUpsEvery15SecondsAndSpeedSteps()
	{
		Play.Game(1);
		int mostPipes = 0;
		var pickups = new System.Collections.Generic.Dictionary<GameObject, float>();
		float speedAt55 = 0;
		while (Time.timeSinceLevelLoad < 105)
		{
			// A target 0.01 s ahead means each pass moves the autopilot about one frame, so the
			// checks below run nearly every frame.
			Autopilot(Time.timeSinceLevelLoad + 0.01f);
			Assert.False((bool)Play.Field(Movement, "gameOver"));
			// Only root objects named Pipe are counted. At the busiest moment exactly four are
			// expected alive.
			var alive = UnityHost.Objects.Where(o => o.activeInHierarchy && o.name.Contains("Pipe") && o.transform.parent == null).ToList();
			mostPipes = System.Math.Max(mostPipes, alive.Count);
			// A pipe with nothing left to spawn must show exactly two of its coin paths.
			foreach (levelManager pipe in alive.Select(o => o.GetComponent<levelManager>()).Where(l => l != null && l.amtToSpawn == 0))
				Assert.Equal(2, pipe.coinPaths.Count(t => t.gameObject.activeSelf));
			// Each power-up's time is recorded when it is first seen active. First sightings less
			// than 14.99 s apart fail the test.
			foreach (GameObject p in UnityHost.Objects.Where(o => o.CompareTag("PowerUp") && o.activeInHierarchy && !pickups.ContainsKey(o))) pickups[p] = Time.time;
			// The Animator's Speed parameter is sampled once, at the first frame past 55 s.
			if (speedAt55 == 0 && Time.timeSinceLevelLoad >= 55) speedAt55 = Play.Runner.GetComponent<Animator>().GetFloat(Animator.StringToHash("Speed"));
		}
		Assert.Equal(4, mostPipes);
		Assert.True(Play.Runner.position.z > 600);
		float[] times = pickups.Values.OrderBy(t => t).ToArray();
		Assert.True(times.Length >= 4);
		for (int i = 1; i < times.Length; i++) Assert.True(times[i] - times[i - 1] >= 14.99f);
		// Speed is expected at 0.16 by 55 s and 0.21 by 105 s. The runner must have passed z 600
		// with no crash.
		Assert.Equal(0.16f, speedAt55, 3);
		Assert.Equal(0.21f, Play.Runner.GetComponent<Animator>().GetFloat(Animator.StringToHash("Speed")), 3);
	}

	[Fact]
	public void Run_PipeWeightsFollowPipeTiming()
	{
		// The 3000 menu frames before Play put total time well past each mark. The weights are
		// therefore checked against time since the game level loaded.
		Play.Start("frames 60", "frames 3000", "click FR_MainMenu.OnPlayClicked", "frames 1");
		float[] at = { 10, 30, 50, 70, 90, 110, 130, 150 };
		float[][] weights = { new float[] { 100, 0, 0 }, new float[] { 50, 50, 0 }, new float[] { 0, 100, 0 }, new float[] { 0, 50, 50 }, new float[] { 0, 0, 100 }, new float[] { 0, 35, 65 }, new float[] { 15, 35, 50 }, new float[] { 15, 35, 50 } };
		for (int i = 0; i < at.Length; i++)
		{
			// One frame of 0.02 × timeScale jumps the clock to the mark. For example, at 10.02 s
			// aiming for 30 gives a timeScale of 999 and one frame of 19.98 s.
			Time.timeScale = (at[i] - Time.timeSinceLevelLoad) / 0.02f;
			Play.Run("frames 1");
			// Normal speed is restored so the next jump starts from a 1× clock.
			Time.timeScale = 1;
			var w = (Vector3)Play.Call(Generation, "GetPipeWeights");
			// The weights come back as x, y and z of a vector. Between ramps they blend, for
			// example 50/50 at 30 s; from 130 s they stay at 15, 35, 50.
			Assert.Equal(weights[i], new[] { w.x, w.y, w.z });
		}
	}

	[Fact]
	public void Controls_JumpSlideAndStepByKeysAndSwipes()
	{
		Play.Game(30);
		var controller = Play.Runner.GetComponent<CharacterController>();
		Play.Run("key Space", "frames 10");
		Assert.True(Play.Runner.position.y > 0.3f);
		Play.Run("frames 40", "swipe up", "frames 5");
		Assert.True(Play.Runner.position.y > 0.1f);
		// The key and the swipe each count as one jump, two in total.
		Assert.Equal(2, GooglePlayManager.Instance.jumpCount);
		Play.Run("frames 40", "key S");
		// Sliding drops the controller height to 0, and 51 frames later it is back at 0.5.
		Assert.Equal(0f, controller.height);
		Play.Run("frames 51");
		Assert.Equal(0.5f, controller.height);
		Play.Run("swipe down");
		Assert.Equal(0f, controller.height);
		Assert.Equal(2, GooglePlayManager.Instance.rollCount);
		// D moves one lane right to x 0.9. A further right swipe stays there, so 0.9 is the right
		// edge, and a left swipe returns to 0.
		Play.Run("frames 60", "key D", "frames 20");
		Assert.Equal(0.9f, Play.Runner.position.x);
		Play.Run("swipe right", "frames 20");
		Assert.Equal(0.9f, Play.Runner.position.x);
		Play.Run("swipe left", "frames 20");
		Assert.Equal(0f, Play.Runner.position.x);
	}

	[Fact]
	public void Controls_TouchAnglesPickTheAction()
	{
		Play.Game(30);
		var start = new Vector2(600, 300);
		// Each swipe is a touch that begins at (600, 300) and ends at the given offset, followed
		// by 20 frames.
		void Swipe(float x, float y) { UnityHost.Touch(TouchPhase.Began, start); UnityHost.Touch(TouchPhase.Ended, start + new Vector2(x, y)); Play.Run("frames 20"); }
		// A (100, 50) drag is more across than up, so it steps right. A (-100, -30) drag steps
		// back left.
		Swipe(100, 50);
		Assert.Equal(0.9f, Play.Runner.position.x);
		Swipe(-100, -30);
		Assert.Equal(0f, Play.Runner.position.x);
		// A (-1, -2) drag is too short to count as a slide.
		Swipe(-1, -2);
		Assert.Equal(0, GooglePlayManager.Instance.rollCount);
		// A (30, -100) drag is mostly downward and slides. After 40 frames, a (-30, 100) drag
		// jumps.
		Swipe(30, -100);
		Assert.Equal(1, GooglePlayManager.Instance.rollCount);
		Play.Run("frames 40");
		Swipe(-30, 100);
		Assert.Equal(1, GooglePlayManager.Instance.jumpCount);
	}

	[Fact]
	public void Controls_AStepIntoAPillarCostsAHeartFillThenTheRun()
	{
		Play.Game(127);
		// The sidestep into the pillar is undone, leaving x at 0, and heart fill 0 empties while
		// fill 1 remains.
		Play.Run("key A", "frames 20");
		Assert.Equal(0f, Play.Runner.position.x);
		Assert.False(Gui.heartFills[0].gameObject.activeSelf);
		Assert.True(Gui.heartFills[1].gameObject.activeSelf);
		// A second sidestep still leaves the run going. The third ends it.
		Play.Run("frames 70", "key A", "frames 20");
		Assert.True(Gui.heartFills[2].gameObject.activeSelf);
		Assert.False((bool)Play.Field(Movement, "gameOver"));
		Play.Run("frames 70", "key A", "frames 20");
		Assert.True((bool)Play.Field(Movement, "gameOver"));
	}

	[Fact]
	public void Coins_CountFlashSoundAndTheHud()
	{
		Play.Game(1);
		while (Collision.playerCoins == 0) Play.Run("frames 1");
		Assert.True((bool)Play.Field(Collision, "showFlash"));
		Assert.Contains("[audio] coin at volume 1", Play.Output);
		Play.Run("frames 1");
		// The HUD coin text shows 1 one frame later, and the flash is gone four frames after that.
		Assert.Equal("1", Gui.coins.text);
		Play.Run("frames 4");
		Assert.False((bool)Play.Field(Collision, "showFlash"));
		Play.Run("frames 300");
		// Coins are shown with thousands separators, and the score as distance times 10.
		Assert.Equal(Collision.playerCoins.ToString("n0"), Gui.coins.text);
		Assert.Equal((Play.Runner.position.z * 10).ToString("n0"), Gui.score.text);
		Assert.True(Collision.playerCoins >= 4);
	}

	[Fact]
	public void PowerUps_EachPickupDoesItsPart()
	{
		Play.Game(30);
		Transform[] kinds = Generation.powerUps;
		// Power-up 0 turns on the vacuum, 1 sets Upgrade6 to 1, 3 gives a time bonus of 3, and 4
		// adds 100 coins through the piggy bank. Toy 0 shows the toy score and counts one toy.
		Take(kinds[0]);
		Assert.True(Collision.vacuum[0].gameObject.activeSelf);
		Take(kinds[1]);
		Assert.Equal(1, PlayerPrefs.GetInt("Upgrade6"));
		Take(kinds[3]);
		Assert.Equal(3f, (float)Play.Field(Collision, "nextTimeBonus"));
		Take(kinds[4]);
		Assert.Equal("+100", Collision.PiggyBankCount.text);
		Assert.True(Collision.PiggyBankGui.activeSelf);
		Assert.True(Collision.playerCoins >= 100);
		Take(Generation.toys[0]);
		Assert.True(Collision.ToyScore.activeSelf);
		Assert.Equal(1, GooglePlayManager.Instance.toyCount);
		// Power-up 2 mounts the baby cart and clears the time bonus. Power-up 5 starts the flying
		// disk and ends the cart.
		Take(kinds[2]);
		Assert.True(Movement.babyCart);
		Assert.True(Movement.babyCartTransform.gameObject.activeSelf);
		Assert.Equal(0f, (float)Play.Field(Collision, "nextTimeBonus"));
		Take(kinds[5]);
		Assert.True(Movement.flyingDisk);
		Assert.False(Movement.babyCart);
		Play.Run("frames 60");
		// After 60 frames the disk holds the runner at y 1.5, with coins spawned above 1.2. The
		// Play Games manager has counted one disk and one cart.
		Assert.Equal(1.5f, Play.Runner.position.y);
		Assert.Contains(UnityHost.Objects, o => o.name == "Coin(Clone)" && o.transform.position.y > 1.2f);
		Assert.Equal(1, GooglePlayManager.Instance.flyingDiskCount);
		Assert.Equal(1, GooglePlayManager.Instance.babyCartCollectedCount);
		Assert.True(GooglePlayManager.Instance.isUsingPowerUp);
	}

	[Theory]
	[InlineData(0, 100)]
	[InlineData(3, 600)]
	[InlineData(6, 1000)]
	public void PowerUps_PiggyBankCoinsAreClamped(int level, int coins)
	{
		// The piggy bank's coins follow Upgrade3: 100 at level 0, 600 at 3 and 1000 at 6.
		Play.Start("frames 60", "pref Upgrade3 " + level, "click FR_MainMenu.OnPlayClicked", "frames 1");
		Take(Generation.powerUps[4]);
		Assert.Equal("+" + coins, Collision.PiggyBankCount.text);
	}

	[Fact]
	public void PowerUps_DurationsGrowWithTheirUpgradesAndTheClock()
	{
		// With Upgrade1, 2 and 4 at level 1 and the clock pickup taken first, the vacuum is
		// expected to end between 680 and 700 frames after its pickup run, that is 13.6 to 14 s.
		Play.Start("frames 60", "pref Upgrade1 1", "pref Upgrade2 1", "pref Upgrade4 1", "click FR_MainMenu.OnPlayClicked", "frames 1");
		Take(Generation.powerUps[3]);
		Take(Generation.powerUps[0]);
		Play.Run("frames " + (14 * 50 - 20));
		Assert.True(Collision.vacuum[0].gameObject.activeSelf);
		Play.Run("frames 20");
		Assert.False(Collision.vacuum[0].gameObject.activeSelf);
		Take(Generation.powerUps[5]);
		// The disk is expected to end between 535 and 555 frames, that is 10.7 to 11.1 s, taking
		// its floating coins with it.
		Play.Run("frames " + (11 * 50 - 15));
		Assert.True(Movement.flyingDisk);
		Play.Run("frames 20");
		Assert.False(Movement.flyingDisk);
		Assert.DoesNotContain(UnityHost.Objects, o => o.name == "Coin(Clone)");
	}

	[Fact]
	public void PowerUps_TheBabyCartTakesOneCrashInsteadOfTheRun()
	{
		Play.Game(360);
		Take(Generation.powerUps[2]);
		// The crash uses up the cart instead of the run. Thirty frames later the runner is moving
		// forward again.
		Play.Run("key A", "frames 30");
		Assert.False(Movement.babyCart);
		Assert.False((bool)Play.Field(Movement, "gameOver"));
		Play.Run("frames 30");
		Assert.True(Play.Runner.GetComponent<CharacterController>().velocity.z > 0);
	}

	[Fact]
	public void BabyCartActivate_SpendsOneBoughtCartWhenNoneIsActive()
	{
		// The second BabyCartActivate click finds a cart already active, so only one of the two
		// bought carts is spent. The pref drops to 1 once the run ends.
		Play.Start("frames 60", "pref Upgrade5 2", "click FR_MainMenu.OnPlayClicked", "frames 30", "click GameMenu.BabyCartActivate", "click GameMenu.BabyCartActivate");
		Assert.True(Movement.babyCart);
		Assert.Equal(1, (int)Play.Field(Gui, "UsedUpgrade5Amount"));
		Play.Run("frames 340", "key A", "frames 30", "key A", "frames 300");
		Assert.Equal(1, Gui.scoreScreen.alpha);
		Assert.Equal(1, PlayerPrefs.GetInt("Upgrade5"));
	}

	[Fact]
	public void Crash_CloseUpThenTheScoreSavedAndSubmitted()
	{
		CrashIntoPillar();
		Assert.True((bool)Play.Field(Movement, "gameOver"));
		Play.Run("frames 80");
		Transform camera = Camera.main.transform;
		// Eighty frames after the crash, the camera sits 0.25 above and 1.15 behind the runner.
		Assert.Equal(Play.Runner.position + new Vector3(0, 0.25f, -1.15f), camera.position);
		Assert.Equal(1, Gui.scoreScreen.alpha);
		// With no prefs set beforehand, the whole score becomes the high score, and the run's
		// coins become the whole balance.
		int score = (int)GameMenu._score;
		Assert.Equal(score, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal(Collision.playerCoins, PlayerPrefs.GetFloat("Coins"));
		Assert.Equal(GameMenu._score.ToString("n0"), Gui.finalScore.text);
		Assert.Equal(Collision.playerCoins.ToString(), Gui.finalCoins.text);
		// The score is submitted to the leaderboard, and an ad request follows the crash.
		Assert.Contains("[play games] score " + score + " on YOUR_LEADERBOARD_ID", Play.Output);
		Assert.Contains("[android] com.h.a.z.u.Facade4Unity.ShowAd(2, 5)", Play.Output);
	}

	[Fact]
	public void Crash_ScoreCountsDistanceCoinsAndToysAndOnlyABeatenHighScoreIsKept()
	{
		// A high score of 999999 cannot be beaten, and the 7 starting coins show that run coins
		// are added to the saved balance.
		Play.Start("frames 60", "pref HighScore 999999", "pref Coins 7.0", "click FR_MainMenu.OnPlayClicked", "frames 360");
		Take(Generation.toys[0]);
		Play.Run("key A", "frames 110");
		// The score is distance × 10 + coins × 10 + 1000 for the one toy. For example, z 50 with 4
		// coins gives 500 + 40 + 1000 = 1540.
		float expected = Play.Runner.position.z * 10 + Collision.playerCoins * 10 + 1000;
		Assert.Equal(expected, GameMenu._score);
		Assert.Equal(999999, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal(7 + Collision.playerCoins, PlayerPrefs.GetFloat("Coins"));
		Assert.Equal("1", Gui.toys.text);
		Assert.False((bool)Play.Field(Gui, "isHighScore"));
	}

	[Fact]
	public void Life_YesContinuesTheRunAndNoEndsIt()
	{
		// With one extra life bought, the crash opens the life screen before the score screen.
		Play.Start("frames 60", "pref Upgrade6 1", "click FR_MainMenu.OnPlayClicked", "frames 370", "key A", "frames 110");
		Assert.Equal(1, Gui.lifeScreen.alpha);
		Assert.Equal(0, Gui.scoreScreen.alpha);
		// Yes hides the life screen and grants more than 50 immunity frames. The camera snaps back
		// to 2.25 behind the runner, and the run moves over 5 units in 50 frames.
		Play.Run("click GameMenu.YesLife");
		Assert.Equal(0, Gui.lifeScreen.alpha);
		Assert.True((float)Play.Field(Movement, "immunityFrames") > 50);
		Assert.Equal(Play.Runner.position.z - 2.25f, Camera.main.transform.position.z, 3);
		float z = Play.Runner.position.z;
		Play.Run("frames 50");
		Assert.True(Play.Runner.position.z > z + 5);
		// The next crash ends the run, and the life is spent, leaving Upgrade6 at 0. In the second
		// session No goes straight to the score screen and keeps the life.
		Play.Run("key A", "frames 300");
		Assert.Equal(1, Gui.scoreScreen.alpha);
		Assert.Equal(0, PlayerPrefs.GetInt("Upgrade6"));
		Play.Start("frames 60", "pref Upgrade6 1", "click FR_MainMenu.OnPlayClicked", "frames 370", "key A", "frames 110", "click GameMenu.NoLife");
		Assert.Equal(1, Gui.scoreScreen.alpha);
		Assert.Equal(1, PlayerPrefs.GetInt("Upgrade6"));
	}

	[Fact]
	public void AfterARun_HomeShowsABeatenHighScoreFirstAndTryAgainRunsAgain()
	{
		CrashIntoPillar();
		// After a beaten high score, Home first shows the high-score screen with its sound. The
		// menu loads between 245 and 255 frames later.
		Play.Run("frames 80", "click GameMenu.OnHome");
		Assert.Equal(1, Gui.highScoreScreen.alpha);
		Assert.Contains("[audio] HighScoreSFX", Play.Output);
		Play.Run("frames 245");
		Assert.NotNull(Gui);
		Play.Run("frames 10");
		Assert.NotNull(Menu);
		// TryAgain restarts the run at z 0. With the high score out of reach, Home goes straight
		// to the menu.
		Play.Run("pref HighScore 999999", "click FR_MainMenu.OnPlayClicked", "frames 370", "key A", "frames 110", "click GameMenu.TryAgain");
		Assert.Equal(0f, Play.Runner.position.z, 1);
		Play.Run("frames 370", "key A", "frames 110", "click GameMenu.OnHome");
		Assert.NotNull(Menu);
	}

	[Fact]
	public void Pause_StopsTimeShowsAnAdAndLeadsBackOrToTheMenu()
	{
		Play.Game(30);
		// Pausing asks the SDK for an ad and sets timeScale to 0, so 20 frames leave the runner
		// where it was.
		Assert.Contains("[android] com.h.a.z.u.Facade4Unity.ShowAd(2, 101)", Play.Run("click GameMenu.OnPause"));
		Assert.Equal(0f, Time.timeScale);
		float z = Play.Runner.position.z;
		Play.Run("frames 20");
		Assert.Equal(z, Play.Runner.position.z);
		Assert.Equal(1, Gui.pauseScreen.alpha);
		// Resume restores movement within 10 frames.
		Play.Run("click GameMenu.OnResume", "frames 10");
		Assert.True(Play.Runner.position.z > z);
		// The menu confirmation replaces the pause screen, and Cancel brings the pause screen
		// back.
		Play.Run("click GameMenu.OnPause", "click GameMenu.OpenMenuConfirm");
		Assert.Equal(1, Gui.menuConfirm.alpha);
		Assert.Equal(0, Gui.pauseScreen.alpha);
		Play.Run("click GameMenu.MenuCancel");
		Assert.Equal(1, Gui.pauseScreen.alpha);
		// Confirming loads the menu with timeScale back at 1.
		Play.Run("click GameMenu.OpenMenuConfirm", "click GameMenu.MenuConfirmed");
		Assert.NotNull(Menu);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Achievements_UnlockFromTheGamesCounters()
	{
		// Buying the fifth level of Upgrade6 reports an achievement at 100.
		Play.Start("frames 60", "pref Upgrade6 4", "pref Coins 5000.0", "click FR_MainMenu.OnUpgradesClicked", "click FR_MainMenu.Upgrade6");
		Assert.Contains("[play games] achievement YOUR_ACHIEVEMENT_ID_28 at 100", Play.Output);
		Play.Run("click FR_MainMenu.OnPlayClicked", "frames 30");
		for (int i = 0; i < 3; i++) Take(Generation.powerUps[4]);
		// The manager's counters follow the run: coins equal the run's coins, and the score stays
		// within 10 of distance × 10.
		Assert.Equal((int)Collision.playerCoins, GooglePlayManager.Instance.GameCoins);
		Assert.InRange(GooglePlayManager.Instance.GameScore, (int)(Play.Runner.position.z * 10) - 10, (int)(Play.Runner.position.z * 10));
		Take(Generation.powerUps[5]);
		// One frame after the disk pickup, two more achievements are reported at 100.
		Play.Run("frames 1");
		Assert.Contains("[play games] achievement YOUR_ACHIEVEMENT_ID_10 at 100", Play.Output);
		Assert.Contains("[play games] achievement YOUR_ACHIEVEMENT_ID_25 at 100", Play.Output);
	}

	[Fact]
	public void Camera_FollowsBehindAndEasesSideways()
	{
		Play.Game(30);
		Transform camera = Camera.main.transform;
		// The camera follows 2.25 behind the runner at height 1.3.
		Assert.Equal(Play.Runner.position.z - 2.25f, camera.position.z, 3);
		Assert.Equal(1.3f, camera.position.y, 3);
		// After a step right it eases across, between 0.1 and 0.85 after 12 frames, and reaches
		// 0.9 after 60 more. During a disk flight it rises to y 3.
		Play.Run("key D", "frames 12");
		Assert.InRange(camera.position.x, 0.1f, 0.85f);
		Play.Run("frames 60");
		Assert.Equal(0.9f, camera.position.x, 2);
		Take(Generation.powerUps[5]);
		Play.Run("frames 100");
		Assert.Equal(3f, camera.position.y, 2);
	}

	[Fact]
	public void Decor_WaterFlowsCoinsSpinAndTheLogoRecolours()
	{
		Play.Start("frames 60");
		var logo = Play.Find<GUITexture>();
		// The logo's colour must change within 6 frames.
		Color first = logo.color;
		Play.Run("frames 6");
		Assert.NotEqual(first, logo.color);
		Play.Run("click FR_MainMenu.OnPlayClicked", "frames 50");
		// After 50 game frames the water texture's offset is at -0.5, and some spinning object has
		// turned away from identity.
		Vector2 offset = Play.Find<Waves>().renderer.material.GetTextureOffset("_MainTex");
		Assert.Equal(-0.5f, offset.y, 2);
		Assert.Contains(UnityHost.Objects, o => o.activeInHierarchy && o.GetComponent<rotate>() != null && o.transform.rotation.w < 0.99f);
	}

	[Fact]
	public void Banner_RequestsATopSmartBannerAndLogsItsEvents()
	{
		Play.Start("frames 1");
		// The top SmartBanner request and its loaded event are logged within 60 frames of start,
		// and the banner view is kept.
		Assert.Contains("[ads] SmartBanner banner YOUR_AD_UNIT_ID at the Top: test device SIMULATOR", Play.Run("frames 60"));
		Assert.Contains("HandleAdLoaded event received.", Play.Output);
		Assert.NotNull(GoogleMobileAdsScript.bannerView);
	}

	[Fact]
	public void Lifecycle_BackgroundResumeAndQuitReachTheSdk()
	{
		Play.Start("frames 60");
		// Going to the background and coming back each reach the SDK.
		Assert.Contains("[android] com.h.a.z.u.Facade4Unity.OnPause()", Play.Run("pause"));
		Assert.Contains("[android] com.h.a.z.u.Facade4Unity.OnResume()", Play.Run("resume"));
		// Ending the session calls stop and then destroy, in that order.
		Session.End();
		Assert.Contains("[android] com.h.a.z.u.Facade4Unity.OnStop()\n[android] com.h.a.z.u.Facade4Unity.OnDestroy()", Play.Output);
		// The second start places a FacadeListener before play begins. The pause call must still
		// reach the SDK.
		Play.Start(() => Object.DontDestroyOnLoad(new GameObject("FacadeListener").AddComponent<FacadeListener>().gameObject), "frames 60");
		Assert.Contains("[android] com.h.a.z.u.Facade4Unity.OnPause()", Play.Run("pause"));
	}
}


// The game's jobs (JOBS.md 1-24), each run through the host example as a player gives the commands,
// then the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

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
		Object.Instantiate(prefab, Play.Runner.position + new Vector3(0, 0.25f, 0.5f), Quaternion.identity);
		Play.Run("frames 5");
	}

	/// <summary>Runs the game frame by frame, jumping the low bars and sliding under the high ones.</summary>
	static void Autopilot(float untilSeconds)
	{
		while (Time.timeSinceLevelLoad < untilSeconds && !(bool)Play.Field(Movement, "gameOver"))
		{
			string command = "frames 1";
			foreach (GameObject bar in UnityHost.Objects.Where(o => o.activeInHierarchy && o.name.EndsWith("Bar")))
			{
				float distance = bar.transform.position.z - 0.1f - (Play.Runner.position.z + 0.2f);
				if (distance > 0.8f && distance < 1.8f) command = bar.name == "LowBar" ? "key Space" : "key S";
			}
			Play.Run(command);
		}
	}

	/// <summary>From a run, a step into the left lane in front of a pillar: the runner crashes.</summary>
	static void CrashIntoPillar() { Play.Game(370); Play.Run("key A", "frames 30"); }

	[Fact]
	public void Start_SignsInStartsTheSdkThenOpensTheMenu()
	{
		Play.Start("frames 1");
		Assert.True(GooglePlayManager.Instance.IsAuthenticated());
		Assert.NotNull(GameObject.Find("FacadeListener"));
		Assert.Contains("[android] com.h.a.z.u.Facade4Unity.OnCreate(UnityPlayerActivity)", Play.Output);
		Assert.Equal(1001, IvyConf.appId);
		Play.Run("frames 45");
		Assert.Null(Menu);
		Play.Run("frames 10");
		Assert.NotNull(Menu);
	}

	[Fact]
	public void Characters_BoughtWithCoinsSelectedAndShownInTheRun()
	{
		Play.Start("frames 60", "pref Coins 1500.0", "click FR_MainMenu.OnPlayerClicked");
		Assert.Equal("1500", Menu.TotalCoins.text);
		Assert.Equal(1, Menu.characterSelection.alpha);
		Play.Run("click FR_MainMenu.OnRightArrow", "frames 20", "click FR_MainMenu.CharacterBuyClicked");
		Assert.Equal(-2.5f, Menu.characters.position.x);
		Assert.Equal(1, Menu.characterNameSubPanels[1].alpha);
		Assert.Equal(1, PlayerPrefs.GetInt("Character1"));
		Assert.Equal(500f, PlayerPrefs.GetFloat("Coins"));
		Assert.True(Menu.CharacterSelect.activeSelf);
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
		for (int i = 0; i < 6; i++) Play.Run("click FR_MainMenu.OnRightArrow", "frames 20");
		Assert.Equal(-15f, Menu.characters.position.x);
		Assert.Equal(1, Menu.leftArrow.alpha);
		Assert.Equal(0, Menu.rightArrow.alpha);
		Assert.Equal("6,000", Menu.CharacterPrice.text);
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
	}

	[Fact]
	public void Upgrades_FromTheScoreScreen()
	{
		CrashIntoPillar();
		Play.Run("frames 80", "pref Coins 6000.0", "click GameMenu.OnUpgradesClicked");
		Assert.Equal(1, Gui.upgradeScreen.alpha);
		Assert.Equal(0, Gui.scoreScreen.alpha);
		Play.Run("click GameMenu.Upgrade6", "click GameMenu.Upgrade3", "click GameMenu.OnUpgradesClose");
		Assert.Equal(1, PlayerPrefs.GetInt("Upgrade6"));
		Assert.Equal(1, PlayerPrefs.GetInt("Upgrade3"));
		Assert.Equal("200", Gui.totalCoins.text);
		Assert.Equal(1, Gui.scoreScreen.alpha);
	}

	[Fact]
	public void Upgrades_PriceDoublesPerLevelUpToTheMaxAndTooFewCoinsBuyNothing()
	{
		Play.Start("frames 60", "pref Upgrade2 3", "pref Upgrade4 5", "pref Coins 6399.0", "click FR_MainMenu.OnUpgradesClicked");
		var upgrades = Menu.GetComponent<UpgradeMenu>();
		Assert.Equal("6400", upgrades.Upgrade2Price.text);
		Assert.Equal("Maxed", upgrades.Upgrade4Price.text);
		Play.Run("click FR_MainMenu.Upgrade2", "click FR_MainMenu.Upgrade4");
		Assert.Equal(3, PlayerPrefs.GetInt("Upgrade2"));
		Assert.Equal(6399f, PlayerPrefs.GetFloat("Coins"));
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
		string said = Play.Run("click FR_MainMenu.OnCoinStag1Clicked", "click FR_MainMenu.OnCoinStag2Clicked", "click FR_MainMenu.OnCoinStag3Clicked", "click FR_MainMenu.OnCoinStag4Clicked", "click FR_MainMenu.OnCoinStag5Clicked");
		foreach (string sku in new[] { "100000", "200000", "400000", "800000", "1200000" }) Assert.Contains("[billing] purchase of fr_cp." + sku + ": unpaid", said);
		Assert.Equal("fr_cp.1200000", Assets.Plugins.GoogleIAB.example.GoogleIABEventListener.productID);
		Assert.Equal(10f, PlayerPrefs.GetFloat("Coins"));
		Play.Run("click FR_MainMenu.OnShopClose");
		Assert.Equal(0, Menu.storePanel.alpha);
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
		Assert.False(Menu.basePanel.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void Quit_EscapeInTheBaseMenuReachesTheSdkAndNotElsewhere()
	{
		Play.Start("frames 60", "click FR_MainMenu.OnSettingsClicked");
		Assert.DoesNotContain("OnQuit", Play.Run("key Escape"));
		Play.Run("click FR_MainMenu.OnSettingsCloseClicked");
		Assert.Contains("[android] com.h.a.z.u.Facade4Unity.OnQuit() -> false", Play.Run("key Escape"));
		Play.Run("click FR_MainMenu.OnAchievementClicked", "click FR_MainMenu.OnQuitNoClicked");
		Assert.Equal(0, Menu.quitConfirmationPanel.alpha);
		Assert.True(Menu.basePanel.GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void FreeCoins_AVideoRewardAddsItsCoinsInTheMenuAndOnTheScoreScreen()
	{
		Play.Start("frames 60", "pref Coins 5.0");
		Assert.Contains("Facade4Unity.ShowFreeCoin()", Play.Run("click FR_MainMenu.OnVideoAdClicked"));
		Play.Run("send FacadeListener GetFreeGoldSuccess 250");
		Assert.Equal(255f, PlayerPrefs.GetFloat("Coins"));
		CrashIntoPillar();
		Play.Run("frames 80");
		float before = PlayerPrefs.GetFloat("Coins");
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
		Assert.False(Menu.SR_Ad.activeSelf);
		Play.Run("click FR_MainMenu.OnPlayClicked", "frames 1");
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.AlvaNo.FamilyRun&hl=en", Play.Run("click GameMenu.OnRateClicked"));
	}

	[Fact]
	public void Play_LoadsTheGameWhichAsksForABottomBanner()
	{
		Play.Start("frames 60", "click FR_MainMenu.StartGame");
		Assert.Contains("[android] com.h.a.z.u.Facade4Unity.ShowAd(1, 8)", Play.Run("frames 1"));
		Assert.NotNull(Gui);
		Play.Start("frames 60", "click FR_MainMenu.OnPlayClicked", "frames 1");
		Assert.NotNull(Movement);
	}
}

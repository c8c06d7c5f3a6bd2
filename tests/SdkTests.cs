// What the SDK bridge does: the Demo screen through the host, Facade and its helpers
// through the Android stand-in as the game joins them, then their parsing rules and error paths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test but the last begins with Play.Start, which clears the game's statics. Tests run one
/// at a time, because of the assembly attribute in Play.cs. Static event handlers added here are
/// therefore gone at the next start, and the host state and the culture never clash between tests.
/// </summary>
public class SdkTests
{
	/// <summary>
	/// Prefix that the assertions expect ahead of every Facade call text. The arguments follow in
	/// parentheses, separated by a comma and a space.
	/// </summary>
	const string Sdk = "[android] com.h.a.z.u.Facade4Unity.";

	[Fact]
	public void Demo_EveryButtonReachesTheSdk()
	{
		// Lets two frames pass and then loads scene 2, whose buttons are named by the labels
		// below. The labels keep their exact spelling, misspellings included, because they must
		// match the button names.
		Play.Start("frames 2", "load 2");
		// Maps each button label to the call text it must print. The language, country and device
		// values are read at run time, so they match whatever the host returns. The score entry
		// stops after its first argument because Contains checks only a prefix.
		var expected = new Dictionary<string, string>
		{
			{ "Start AD", "ShowInterstitial(100)" }, { "Pause AD", "ShowInterstitial(101)" }, { "PassLevel AD", "ShowInterstitial(102)" },
			{ "Custom AD", "ShowInterstitial(103)" }, { "Banner AD", "ShowBanner(6, 8)" }, { "Close Banner AD", "CloseBanner()" },
			{ "Exit AD", "ShowAd(2, 104)" }, { "Get LangCode", "Toast(" + Facade.Instance.GetLangCode() + ", true)" },
			{ "Get CountryCode", "Toast(" + Facade.Instance.GetCountryCode() + ", true)" },
			{ "Get Unique ID", "Toast(" + SystemInfo.deviceUniqueIdentifier + ", true)" },
			{ "Do Billing", "Toast(Do billing failed from Unity : 0, true)" }, { "Login Google", "SignIn()" },
			{ "Goolge Rank", "ShowAllLeaderBoards()" }, { "Google Achievement", "ShowAchievements()" },
			{ "Google Submit Score", "SubmitScore(CgkI_fj1-OsQEAIQCg, " }, { "Unlocd Google Achievement", "UnlockAchievement(CgkI_fj1-OsQEAIQAA)" },
			{ "Get Google Achievements", "Toast([{\"id\":\"CgkI_fj1-OsQEAIQAA\",\"state\":0,\"curSteps\":0}], true)" },
			{ "Check Google Achievement", "RevealAchievement(CgkI_fj1-OsQEAIQAA)" }, { "Incr Google Achievement", "IncrementAchievement(CgkI_fj1-OsQEAIQAA, 1)" },
			{ "Show MoreGame", "ShowMoreGame(true)" }, { "Show FreeCoin", "ShowFreeCoin()" }, { "Get FreeCoin", "OnResume()" },
			{ "Share", "Share(false)" }, { "Share for capture", "Share(true)" }, { "Boost Memory", "Boost()" },
		};
		// Play.Run returns only what its own command printed. Each expected call must therefore
		// come from that button's click, not from an earlier one.
		foreach (KeyValuePair<string, string> button in expected) Assert.Contains(Sdk + button.Value, Play.Run("button " + button.Key));
		// The billing failure is checked against the whole output since the start, not against one
		// button's share of it.
		Assert.Contains("On billing failure : 0", Play.Output);
		// Sending GetFreeGoldSuccess with 120 shows a toast that contains the amount.
		Assert.Contains(Sdk + "Toast(You have got $120., true)", Play.Run("send FacadeListener GetFreeGoldSuccess 120"));
		// Run returns an empty string here, so this button prints nothing at all.
		Assert.Equal("", Play.Run("button Test IvyCloud"));
	}

	[Fact]
	public void Listener_TurnsEachNativeMessageIntoItsEvent()
	{
		Play.Start("frames 1");
		var seen = new List<string>();
		// Subscribes to static events. Play.Start clears them again in the next test.
		FacadeListener.OnPaymentSuccessEvent += (id, text) => seen.Add("paid " + id + " " + text);
		FacadeListener.OnAdOnShowEvent += (id, text) => seen.Add("ad " + id + " " + text);
		FacadeListener.OnGetRankEvent += (a, b) => seen.Add("rank " + a + " " + b);
		FacadeListener.OnIvyHasNewMailEvent += flag => seen.Add("mail " + flag);
		FacadeListener.OnIvySalesPaymentSuccessEvent += id => seen.Add("sale " + id);
		FacadeListener.OnAlertDlgBtnClickEvent += text => seen.Add("alert [" + text + "]");
		FacadeListener.OnIvyGetNoticeEvent += (ok, text) => seen.Add("notice " + ok + " " + text);
		FacadeListener.OnBannerClickEvent += text => seen.Add("banner " + text);
		// Each host line is "send object method argument". Pair arguments use "id:text" and rank
		// arguments use "a|b". The alert message has no argument and arrives as empty text. A
		// notice failure reports false plus its text.
		Play.Run("send FacadeListener PaymentOnSuccess 3:gold", "send FacadeListener AdOnShow 2:top", "send FacadeListener OnGetRank me|7",
			"send FacadeListener OnIvyHasNewMail 1", "send FacadeListener OnIvySalesPaymentSuccess 4", "send FacadeListener OnAlertDlgBtnClick",
			"send FacadeListener OnIvyGetNoticeFailure down", "send FacadeListener OnBannerClick 9");
		// Comparing a list checks order too, so the events fire in the order the messages were
		// sent.
		Assert.Equal(new[] { "paid 3 gold", "ad 2 top", "rank me 7", "mail True", "sale 4", "alert []", "notice False down", "banner 9" }, seen);
	}

	[Fact]
	public void Listener_PairsSplitAtEveryColonAndRanksAtTheFirstBar()
	{
		Play.Start("frames 1");
		var seen = new List<string>();
		FacadeListener.OnPaymentFailureEvent += (id, text) => seen.Add(id + " " + text);
		FacadeListener.OnGetLevelRankEvent += (a, b) => seen.Add(a + " / " + b);
		// "3:a:b" gives id 3 and text "a", and the third part is dropped. "a|b|c" splits only at
		// the first bar. The lines "|b", "none" and the one with no argument raise no event, since
		// only two entries are expected.
		Play.Run("send FacadeListener PaymentOnFailure 3:a:b", "send FacadeListener OnGetLevelRank a|b|c", "send FacadeListener OnGetLevelRank |b",
			"send FacadeListener OnGetLevelRank none", "send FacadeListener OnGetLevelRank");
		Assert.Equal(new[] { "3 a", "a / b|c" }, seen);
		// "3" has no colon and fails with an index error. "x" cannot be read as an id and fails
		// with a format error. Both exceptions show up in the printed output instead of failing
		// the test.
		string said = Play.Run("send FacadeListener PaymentOnFailure 3", "send FacadeListener PaymentOnFailure x:y");
		Assert.Contains("IndexOutOfRangeException", said);
		Assert.Contains("FormatException", said);
	}

	[Fact]
	public void Listener_FlagsAreOnlyOneAndBadNumbersAreZero()
	{
		Play.Start("frames 1");
		var seen = new List<string>();
		FacadeListener.OnIvyVerifiedEvent += flag => seen.Add(flag.ToString());
		FacadeListener.GetFreeGoldSuccessEvent += gold => seen.Add("gold " + gold);
		FacadeListener.OnIvySalesPaymentCancelEvent += id => seen.Add("sale " + id);
		FacadeListener.OnLoadAchievementsCompleteEvent += json => seen.Add(json);
		FacadeListener.OnIvyGetMSecTimeEvent += (ok, text) => seen.Add(ok + " " + text);
		// " 1 " counts as a true flag once trimmed, while "yes" is false. "lots" and "?" become 0.
		// An empty achievements message arrives as "{}", and a time success reports true with its
		// text.
		Play.Run("send FacadeListener OnIvyVerified  1 ", "send FacadeListener OnIvyVerified yes", "send FacadeListener GetFreeGoldSuccess lots",
			"send FacadeListener OnIvySalesPaymentCancel ?", "send FacadeListener OnLoadAchievementsComplete", "send FacadeListener OnIvyGetMSecTimeSuccess 5");
		Assert.Equal(new[] { "True", "False", "gold 0", "sale 0", "{}", "True 5" }, seen);
		// A mail success whose text is "x" prints a NullReferenceException.
		Assert.Contains("NullReferenceException", Play.Run("send FacadeListener OnIvyGetMailSuccess x"));
	}

	[Fact]
	public void Facade_CallsWithAnswers()
	{
		Play.Start("frames 1");
		Facade f = Facade.Instance;
		var seen = new List<string>();
		long server = 0;
		// The loop runs one frame after each call, so the callbacks below appear in the same order
		// as the calls.
		var calls = new Action[]
		{
			() => f.SignIn(() => seen.Add("in"), e => seen.Add(e)), () => f.SignOut(() => seen.Add("out")),
			() => { f.SaveToCloud(1, "level=3"); f.LoadFromCloud(1, data => seen.Add("loaded " + data)); },
			() => f.LoadFromCloud(2, data => seen.Add("loaded " + data), data => seen.Add("failed " + data)),
			() => f.RequestIvyMSecTime(t => server = t),
		};
		foreach (Action call in calls)
		{
			call();
			Play.Run("frames 1");
		}
		// Slot 1 returns what SaveToCloud stored. Slot 2 was never saved, so its failure callback
		// gets the message shown.
		Assert.Equal(new[] { "in", "out", "loaded level=3", "failed nothing saved under 2" }, seen);
		// The server time must fall between one minute before now and one second after it.
		Assert.InRange(server, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 60000, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 1000);
		// These defaults come from the host's setup: not authorised, no payment info, nothing
		// purchased, app id 1001 and a rank_url property. Once frames have run, IvyConf reports
		// hasInit.
		Assert.False(f.HasAuthorised());
		Assert.Null(f.PaymentInfo());
		Assert.False(f.IsBillingPurchased(1));
		Assert.Equal(1001, f.GetAppId());
		Assert.Equal("https://rank.example/board", f.GetProperty("rank_url"));
		Assert.True(f.IsHasMoreGame());
		Assert.True(IvyConf.hasInit);
	}

	[Fact]
	public void Facade_TimeFallsBackToTheLocalClockWhenTheServerFails()
	{
		Play.Start("frames 1");
		long local = 0;
		// If the time request gets a failure message, the callback still receives a time, and that
		// time lies near the local clock.
		Facade.Instance.RequestIvyMSecTime(t => local = t);
		Play.Run("send FacadeListener OnIvyGetMSecTimeFailure offline");
		Assert.InRange(local, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 60000, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 1000);
	}

	[Fact]
	public void Facade_RequestsReachTheSdkWithTheirArguments()
	{
		Play.Start("frames 1");
		Facade f = Facade.Instance;
		// Pairs each Facade call with the text it prints. Booleans print in lower case and enums
		// print as numbers. ShowAlertDialog fills two empty arguments and a trailing true.
		var calls = new List<KeyValuePair<Action, string>>
		{
			new(() => f.HideAd(AD_MODE.BANNER), "HideAd(1)"), new(() => f.SetAdEnabled(false), "SetAdEnabled(false)"), new(() => f.ShowInWebView("u"), "ShowInWebView(u)"),
			new(() => f.ShowAlertDialog("t", "m", "ok"), "ShowAlertDialog(t, m, ok, , , true)"), new(() => f.ShowLeaderBoards("b"), "ShowLeaderBoards(b)"),
			new(() => f.Share("t", "x", true), "Share(t, x, true)"), new(() => f.TrackView("s"), "TrackView(s)"),
			new(() => f.TrackEvent("a", "l", 3), "TrackEvent(a, l, 3)"), new(() => f.TrackEvent("c", "a", "l", 3), "TrackEvent(c, a, l, 3)"), new(() => f.TrackException("d", "f"), "TrackException(d, f)"),
			new(() => f.TrackSocial("n", "a", "t"), "TrackSocial(n, a, t)"), new(() => f.TrackTiming("c", 5, "n", "l"), "TrackTiming(c, 5, n, l)"), new(() => f.SendTJEvent("e"), "SendTJEvent(e)"),
			new(f.ShowIvyLeaderBoards, "ShowIvyLeaderBoards()"), new(f.ShowIvyAllLeaderBoards, "ShowIvyAllLeaderBoards()"), new(() => f.SubmitIvyScore("b", 7, "d"), "SubmitIvyScore(b, 7, d)"),
			new(() => f.RequestIvyLeaderBoardsData("b", 1, 9), "RequestIvyLeaderBoardsData(b, 1, 9)"), new(() => f.RequestIvyAllLeaderBoardsData(1, 9), "RequestIvyAllLeaderBoardsData(1, 9)"),
			new(() => f.RequestIvyLeaderBoardsCount("b"), "RequestIvyLeaderBoardsCount(b)"), new(() => f.RequestIvyLeaderBoardsTitle("b", "en"), "RequestIvyLeaderBoardsTitle(b, en)"),
			new(() => f.RequestIvyAllLeaderBoardsTitles("en"), "RequestIvyAllLeaderBoardsTitles(en)"), new(() => f.SignInIvyloud("me"), "SignInIvyloud(me)"),
			new(() => f.FeedbackIvyloud(1, "t", "c"), "FeedbackIvyloud(1, t, c)"), new(() => f.RequestIvyMail(0, 5), "RequestIvyMail(0, 5)"), new(f.RequestIvyHasNewMail, "RequestIvyHasNewMail()"),
			new(() => f.VerifyIvyMail(3), "VerifyIvyMail(3)"), new(f.RequestIvyNotice, "RequestIvyNotice()"), new(() => f.RequestIvySales(2, true), "RequestIvySales(2, true)"),
			new(() => f.RequestIvySales(2, LANG_CODE.ja, false), "RequestIvySales(2, 4, false)"), new(() => f.RequestIvyExtra(1), "RequestIvyExtra(1)"), new(() => f.RequestIvyExtra(1, "k"), "RequestIvyExtra(1, k)"),
			new(f.RequestIvyName, "RequestIvyName()"), new(() => f.SubmitIvyName("n"), "SubmitIvyName(n)"), new(() => f.VerifyIvyode("c"), "VerifyIvyode(c)"), new(f.GotoGooglePlay, "GotoGooglePlay()"),
			new(f.OnStart, "OnStart()"),
		};
		foreach (KeyValuePair<Action, string> call in calls)
		{
			call.Key();
			// Checks the output gathered since Play.Start, not just what this one call printed.
			Assert.Contains(Sdk + call.Value, Play.Output);
		}
		// After SetAdEnabled(false), GetAdEnabled reads back false.
		Assert.False(f.GetAdEnabled());
	}

	[Fact]
	public void UMeng_EveryCallReachesTheAnalyticsWithItsMapFilled()
	{
		Play.Start("frames 1");
		UMengHelper u = UMengHelper.Instance;
		var map = new Dictionary<string, string> { { "level", "3" }, { "mode", "run" } };
		u.onEvent("win", map);
		u.onEvent("buy", map, 5);
		u.onKVEventBegin("play", map, 2);
		u.onPageStart("menu");
		u.onEventBegin("e", "l");
		u.pay(1.5, "cart", 2, 0.5, 7);
		u.bonus(100.0, 1);
		// Maps print as {key=value, ...} in the order they were filled, and most calls get
		// UnityPlayerActivity as their first argument. The double 100.0 prints as 100.
		const string um = "[android] com.h.a.z.u.umeng.UMengHelper.";
		Assert.Contains(um + "onEvent(UnityPlayerActivity, win, {level=3, mode=run})", Play.Output);
		Assert.Contains(um + "onEvent(UnityPlayerActivity, buy, {level=3, mode=run}, 5)", Play.Output);
		Assert.Contains(um + "onKVEventBegin(UnityPlayerActivity, play, {level=3, mode=run}, 2)", Play.Output);
		Assert.Contains(um + "onPageStart(menu)", Play.Output);
		Assert.Contains(um + "onEventBegin(UnityPlayerActivity, e, l)", Play.Output);
		Assert.Contains(um + "pay(1.5, cart, 2, 0.5, 7)", Play.Output);
		Assert.Contains(um + "bonus(100, 1)", Play.Output);
	}

	[Fact]
	public void Nibiru_CallsReachTheGamepadAndItsMessagesRaiseEvents()
	{
		Play.Start("frames 1");
		NibiruHelper n = NibiruHelper.Instance;
		n.ShowCursor(true);
		n.SetCursorOriginPosition(40, 60);
		// The two key constants print as 99 and 97 in the registerCombKey call checked below.
		n.RegisterCombKey("dash", NibiruHelper.KEYCODE_A, NibiruHelper.KEYCODE_B);
		n.SetAutoKeyUpKeys(new[] { 19, 20 });
		// Cursor visibility and position read back what was just set, and the stick and gyro axes
		// read 0.
		Assert.True(n.IsCursorShow());
		Assert.Equal(40, n.GetMouseX());
		Assert.Equal(60, n.GetMouseY());
		Assert.Equal(0f, n.GetStickAxis(1, NibiruHelper.AXIS_X));
		Assert.Equal(0.0, n.GetGyroAxis(1, NibiruHelper.AXIS_Z));
		Assert.Contains("[android] com.h.a.z.u.nibiru.NibiruHelper4Unity.registerCombKey(dash, 99, 97)", Play.Output);
		Assert.Contains("[android] com.h.a.z.u.nibiru.NibiruHelper4Unity.setAutoKeyUpKeys([19, 20])", Play.Output);
		var seen = new List<string>();
		NibiruListener.OnCombKeyEventStartEvent += (player, name) => seen.Add(player + " " + name);
		NibiruListener.OnControllerKeyDownEvent += (player, key) => seen.Add(player + " down " + key);
		NibiruListener.OnLeftStickChangedEvent += (player, x, y) => seen.Add(player + " stick " + x + " " + y);
		// The last message has no handler subscribed here, so seen gets only three entries.
		Play.Run("send NibiruListener onCombKeyEventStart 1:dash", "send NibiruListener onControllerKeyDown 2:99", "send NibiruListener onLeftStickChanged 1:0.5:-1", "send NibiruListener onControllerKeyUp");
		Assert.Equal(new[] { "1 dash", "2 down 99", "1 stick 0.5 -1" }, seen);
		var sticks = new List<float>();
		// These handlers are added beside the one from the earlier step, which still runs but
		// writes only to seen.
		NibiruListener.OnLeftStickChangedEvent += (player, x, y) => sticks.AddRange(new[] { x, y });
		NibiruListener.OnRightStickChangedEvent += (player, x, y) => sticks.AddRange(new[] { x, y });
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma, yet "0.5" must still parse as 0.5. That shows the
		// parsing does not depend on the current culture. The finally block puts the culture back
		// even if Run throws.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Play.Run("send NibiruListener onLeftStickChanged 2:0.5:-1", "send NibiruListener onRightStickChanged 2:0.25:-0.75"); }
		finally { CultureInfo.CurrentCulture = culture; }
		Assert.Equal(new[] { 0.5f, -1f, 0.25f, -0.75f }, sticks);
	}

	[Fact]
	public void IvyConf_TypedValuesDefaultsFlagsAndLanguage()
	{
		// A start with no lines runs no frames, so IvyConf has not been set up yet and its values
		// are still at their defaults.
		Play.Start();
		Assert.False(IvyConf.hasInit);
		Assert.Equal(0, IvyConf.appId);
		Assert.Null(IvyConf.voteUrlLocalize);
		// A JSON array is not an object, so Init ignores it and hasInit stays false.
		IvyConf.Init("[1]");
		Assert.False(IvyConf.hasInit);
		// vote 1.0 and more "1" turn their flags on, and splash 0 turns the splash off. The values
		// from this Init still hold after the next one, which sets only payment.
		IvyConf.Init("{\"payment\": 2, \"vote\": 1.0, \"more\": \"1\", \"splash\": 0, \"voteurl\": \"v/%s/%s\", \"moreurl\": \"m?%s\"}");
		IvyConf.Init("{\"payment\": 1}");
		Assert.False(IvyConf.isPaymentOn);
		Assert.True(IvyConf.voteOn);
		Assert.True(IvyConf.moreOn);
		Assert.False(IvyConf.isShowSplash);
		Assert.False(IvyConf.googleService);
		// Each %s is filled in: the vote URL gets the country code twice and the more URL gets the
		// language code. Both follow Application.systemLanguage at the moment they are read.
		Assert.Equal("v/us/us", IvyConf.voteUrlLocalize);
		Assert.Equal("m?en", IvyConf.moreUrl);
		// Switching the language changes both localized URLs on their next read to cn and zh.
		// voteUrl keeps the raw template.
		Application.systemLanguage = SystemLanguage.ChineseSimplified;
		Assert.Equal("v/cn/cn", IvyConf.voteUrlLocalize);
		Assert.Equal("m?zh", IvyConf.moreUrl);
		Assert.Equal("v/%s/%s", IvyConf.voteUrl);
	}

	[Fact]
	public void Helpers_LangCodesMd5AndJson()
	{
		// This test calls no Play.Start because the helpers touch no scene. LangCodeMap knows
		// "Chinese" but not "ChineseSimplified".
		Assert.Equal("zh", LangCodeMap.GetCode("Chinese"));
		Assert.Null(LangCodeMap.GetCode("ChineseSimplified"));
		// Md5 returns upper-case hex.
		Assert.Equal("900150983CD24FB0D6963F7D28E17F72", MCryptUtil.Md5("abc"));
		string json = new Hashtable { { "coins", 3 } }.toJson();
		// A number written by toJson comes back as the double 3.0.
		Assert.Equal(3.0, json.hashtableFromJson()["coins"]);
		Assert.Equal("{\"a\":\"b\"}", new Dictionary<string, string> { { "a", "b" } }.toJson());
		Assert.Equal(2, "[1, \"x\"]".arrayListFromJson().Count);
		// hashtableFromJson returns null for an array and for text that is not JSON.
		Assert.Null("[1]".hashtableFromJson());
		Assert.Null("not json".hashtableFromJson());
	}
}

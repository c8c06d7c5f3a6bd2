// Stand-in for the Java class com.h.a.z.u.Facade4Unity of the Android SDK (ads, billing, Google
// games, cloud, device info). There is no ad fill and no Ivy server; billing answers unpaid. Calls
// it does not hold are only printed by the bridge. Answers reach FacadeListener as messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using com.unity3d.player;

namespace com.h.a.z.u
{
	public static class Facade4Unity
	{
		static bool adDisabled, authorised;
		static Dictionary<int, string> cloud = new Dictionary<int, string>();
		static Dictionary<string, Dictionary<string, object>> achievements = new Dictionary<string, Dictionary<string, object>>();

		static void Send(string method, string data) { UnityPlayer.UnitySendMessage("FacadeListener", method, data); }
		static Hashtable Conf { get { return (Hashtable)MiniJSON.jsonDecode(GetConfData()); } }

		public static void OnCreate(object activity) { Send("SdkInitSuccess", ""); }

		public static string GetConfData()
		{
			using (var reader = new StreamReader(typeof(Facade4Unity).Assembly.GetManifestResourceStream("conf.json"))) return reader.ReadToEnd();
		}

		public static int GetAppId(int unused) { return Convert.ToInt32(Conf["appid"]); }
		public static string GetProperty(string key) { return Conf[key] == null ? null : Convert.ToString(Conf[key], CultureInfo.InvariantCulture); }
		public static bool IsHasMoreGame() { return Convert.ToInt32(Conf["more"]) == 1; }
		public static string GetMoreUrl() { return (string)Conf["moreurl"]; }
		public static void SetAdEnabled(bool value) { adDisabled = !value; }
		public static bool GetAdEnabled() { return !adDisabled; }
		public static string GetLangCode() { return CultureInfo.CurrentCulture.Name == "" ? "en" : CultureInfo.CurrentCulture.TwoLetterISOLanguageName; }

		public static string GetCountryCode()
		{
			try { return new RegionInfo(CultureInfo.CurrentCulture.Name).TwoLetterISORegionName; }
			catch (ArgumentException) { return "US"; }
		}

		public static string GetUniqueIdentifier() { return UnityEngine.SystemInfo.deviceUniqueIdentifier; }
		public static bool HasFreeCoin() { return false; }
		public static bool IsMusicOn() { return true; }
		public static bool OnQuit() { return false; }
		public static string GetXData() { return null; }
		public static string GetXData(string appid) { return null; }
		public static string GetIvyUID() { return null; }

		public static bool IsBillingSupported() { return false; }
		public static bool IsBillingPurchased(int billingId) { return false; }
		public static void DoBilling(int billingId) { Send("PaymentOnFailure", billingId + ":unpaid"); }
		public static string PaymentJson() { return null; }

		public static bool HasAuthorised() { return authorised; }

		public static void SignIn()
		{
			authorised = true;
			Send("GoogleAuthResult", "success");
		}

		public static void SignOut()
		{
			authorised = false;
			Send("GoogleAuthResult", "signedout");
		}

		// States as Google Play Games numbers them: 0 unlocked, 1 revealed, 2 hidden.
		static Dictionary<string, object> Achievement(string id)
		{
			if (!achievements.ContainsKey(id)) achievements[id] = new Dictionary<string, object> { { "id", id }, { "state", 2 }, { "curSteps", 0 } };
			return achievements[id];
		}

		public static void UnlockAchievement(string achievementId) { Achievement(achievementId)["state"] = 0; }

		public static void RevealAchievement(string achievementId)
		{
			Dictionary<string, object> a = Achievement(achievementId);
			a["state"] = Math.Min((int)a["state"], 1);
		}

		public static void IncrementAchievement(string achievementId, int numSteps)
		{
			Dictionary<string, object> a = Achievement(achievementId);
			a["curSteps"] = (int)a["curSteps"] + numSteps;
		}

		public static void LoadAchievements() { Send("OnLoadAchievementsComplete", MiniJSON.jsonEncode(new ArrayList(achievements.Values))); }
		public static void SaveToCloud(int keyNum, string bytes) { cloud[keyNum] = bytes; }

		public static void LoadFromCloud(int keyNum)
		{
			if (cloud.TryGetValue(keyNum, out string data)) Send("OnGoogleCloudLoadResultSuccess", data);
			else Send("OnGoogleCloudLoadResultFail", "nothing saved under " + keyNum);
		}

		public static void RequestIvyMSecTime() { Send("OnIvyGetMSecTimeSuccess", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture)); }
	}
}

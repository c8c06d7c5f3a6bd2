/*
 * Turns string messages from the native SDK into typed static C# events. Each private handler
 * takes one string, parses it where needed, and raises the matching event for game code that has
 * subscribed. Payment and ad messages carry an "int:text" pair, rank messages carry a "text|text"
 * pair, and flag messages use "1" for true. The remaining messages pass their data through with a
 * success or failure bool. One GameObject named FacadeListener holds the component and survives
 * scene loads, and its Unity lifecycle callbacks forward start, pause, resume, stop and destroy
 * calls to Facade.
 */
using System;
using UnityEngine;

public class FacadeListener : MonoBehaviour
{
	public static event Action<string> GoogleAuthResultEvent;

	public static event Action<bool, string> OnGoogleCloudLoadResultEvent;
	
	public static event Action<int> GetFreeGoldSuccessEvent;
	
	public static event Action<int ,string> OnPaymentTimesOutEvent;

	public static event Action<int ,string> OnPaymentSuccessEvent;

	public static event Action<int, string> OnPaymentFailureEvent;

	public static event Action<int, string> OnPaymentCancelEvent;

	public static event Action<string> OnAlertDlgBtnClickEvent;

	public static event Action<string> OnLoadAchievementsCompleteEvent;

	public static event Action<string> OnSdkInitSuccessEvent;

	public static event Action<int, string> OnAdOnShowEvent;

	public static event Action<int, string> OnAdOnHideEvent;

	public static event Action<int, string> OnAdOnFailedEvent; 

	public static event Action<int, string> OnAdOnClickEvent;

	private static FacadeListener _instance = null;

	/// <summary>
	/// Reuses a FacadeListener already in the scene, or else creates one on a new GameObject kept
	/// across scene loads.
	/// </summary>
	public static FacadeListener Instance {
		get {
			if (_instance == null) {
				_instance = UnityEngine.Object.FindObjectOfType(typeof(FacadeListener)) as FacadeListener;
				if (_instance == null) {
					GameObject obj = new GameObject("FacadeListener");
					_instance = obj.AddComponent<FacadeListener>();
					DontDestroyOnLoad(obj);
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Assigned in Awake, which every listener runs, whether Instance creates it or finds it; every
	/// lifecycle callback below calls through it.
	/// </summary>
	private static Facade Facade;


	/// <summary>
	/// Parses a decimal integer and falls back to 0 on any failure, with the exception message
	/// logged. For example, "12" gives 12, while "abc" or null gives 0. Callers therefore cannot
	/// tell a real 0 from bad input.
	/// </summary>
	private static int parseInt (string data)
	{
		int value = 0;
		try {
			value = int.Parse (data);
		} catch (Exception e) {
			value = 0;
			Debug.Log (e.Message);
		}
		return value;
	}

	/// <summary>
	/// Unity passes true when the app goes to the background, and only that case is forwarded.
	/// Coming back is handled by OnApplicationFocus.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus) {
			Facade.OnPause ();
		}
	}

	void OnApplicationFocus (bool focusStatus)
	{
		if (focusStatus) {
			Facade.OnResume ();
		}
	}

	/// <summary>
	/// OnStop is called before OnDestroy, and both run on quit.
	/// </summary>
	void OnApplicationQuit ()
	{
		Facade.OnStop ();
		Facade.OnDestroy ();
	}
	
	void Awake ()
	{
		Facade = global::Facade.Instance;
		Facade.OnStart ();
	}

	/// <summary>
	/// The event is raised with no null check, so it needs a subscriber before this message
	/// arrives. The same holds for every handler below except GetFreeGoldSuccess.
	/// </summary>
	void GoogleAuthResult(string data)
	{
        GoogleAuthResultEvent(data);
	}
	
	/// <summary>
	/// Both cloud-load outcomes share one event; the bool tells subscribers which message arrived,
	/// and data is passed on unchanged.
	/// </summary>
	void OnGoogleCloudLoadResultFail(string data)
	{
		OnGoogleCloudLoadResultEvent(false, data);
	}

	void OnGoogleCloudLoadResultSuccess(string data)
	{
		OnGoogleCloudLoadResultEvent(true, data);
	}

	/// <summary>
	/// Parses the amount with parseInt, so a non-numeric payload arrives as 0 rather than throwing.
	/// The event is raised only when it has at least one subscriber; otherwise the miss is logged.
	/// </summary>
	void GetFreeGoldSuccess(string data)
	{
		Debug.Log ("GetFreeGoldSuccess + " + data);
		int updateGold = parseInt (data);
		if (GetFreeGoldSuccessEvent != null && GetFreeGoldSuccessEvent.GetInvocationList ().Length > 0) {
			GetFreeGoldSuccessEvent (updateGold);
		} else {
			Debug.Log ("GetFreeGoldSuccessEvent Length = 0");
		}
		Debug.Log ("GetFreeGoldSuccess complete");
	}

	/// <summary>
	/// The payload is an int and a text split on ':'. For example, "3:abc" raises (3, "abc"). Every
	/// ':' splits, so in "3:a:b" only "a" is passed on. A first part that is not an integer throws,
	/// and a payload with no ':' throws on arr[1]. The three payment handlers below follow the same
	/// rule.
	/// </summary>
	void PaymentOnTimesOut (string data)
	{
		string[] arr = data.Split (new char[] { ':' });
		OnPaymentTimesOutEvent (int.Parse (arr [0]), arr [1]);
	}

	void PaymentOnSuccess (string data)
	{
		string[] arr = data.Split (new char[] { ':' });
		OnPaymentSuccessEvent (int.Parse (arr [0]), arr [1]);
	}

	void PaymentOnFailure (string data)
	{
		string[] arr = data.Split (new char[] { ':' });
		OnPaymentFailureEvent (int.Parse (arr [0]), arr [1]);
	}

	void PaymentOnCancel (string data)
	{
		string[] arr = data.Split (new char[] { ':' });
		OnPaymentCancelEvent (int.Parse (arr [0]), arr [1]);
	}

	/// <summary>
	/// A null message becomes an empty string before subscribers see it.
	/// </summary>
	void OnAlertDlgBtnClick (string msg)
	{
		msg = msg == null ? string.Empty : msg;
		OnAlertDlgBtnClickEvent (msg);
	}
	
	/// <summary>
	/// A null payload becomes "{}", so subscribers always get text they can parse as an empty JSON
	/// object.
	/// </summary>
	void OnLoadAchievementsComplete (string json)
	{
		json = json == null ? "{}" : json;
		OnLoadAchievementsCompleteEvent (json);
	}
	
	void SdkInitSuccess (string data)
	{
		data = data == null ? string.Empty : data;
		OnSdkInitSuccessEvent (data);
	}

	/// <summary>
	/// Uses the same "int:text" split as the payment handlers, and so do the other three ad
	/// handlers.
	/// </summary>
	void AdOnShow (string data)
	{
		string[] arr = data.Split (new char[] { ':' });
		OnAdOnShowEvent (int.Parse (arr [0]), arr [1]);
	}

	void AdOnHide (string data)
	{
		string[] arr = data.Split (new char[] {':'});
		OnAdOnHideEvent (int.Parse (arr [0]), arr [1]);
	}

	void AdOnFailed (string data)
	{
		string[] arr = data.Split (new char[] {':'});
		OnAdOnFailedEvent (int.Parse (arr [0]), arr [1]);
	}

	void AdOnClick (string data)
	{
		string[] arr = data.Split (new char[] {':'});
		OnAdOnClickEvent (int.Parse (arr [0]), arr [1]);
	}

	// banner
	public static event Action<string> OnBannerShowEvent;

	public static event Action<string> OnBannerHideEvent;

	public static event Action<string> OnBannerFailedEvent; 
	
	public static event Action<string> OnBannerClickEvent;

	/// <summary>
	/// Banner and interstitial handlers pass the raw payload through without parsing.
	/// </summary>
	void OnBannerShow (string data)
	{
		OnBannerShowEvent (data);
	}
	
	void OnBannerHide (string data)
	{
		OnBannerHideEvent (data);
	}
	
	void OnBannerFailed (string data)
	{
		OnBannerFailedEvent (data);
	}
	
	void OnBannerClick (string data)
	{
		OnBannerClickEvent (data);
	}

	// interstitial
	
	public static event Action<string> OnInterstitialShowEvent;
	
	public static event Action<string> OnInterstitialHideEvent;

	public static event Action<string> OnInterstitialFailedEvent;
	
	public static event Action<string> OnInterstitialClickEvent;


	void OnInterstitialShow (string data)
	{
		OnInterstitialShowEvent (data);
	}
	
	void OnInterstitialHide (string data)
	{
		OnInterstitialHideEvent (data);
	}

	void OnInterstitialFailed (string data)
	{
		OnInterstitialFailedEvent (data);
	}
	
	void OnInterstitialClick (string data)
	{
		OnInterstitialClickEvent (data);
	}


	// rank
	public static event Action<string, string> OnGetRankEvent;


	// rank2
	public static event Action<string, string> OnGetLevelRankEvent;

	public static event Action<string, string> OnGetMyselfRankEvent;
	
	public static event Action<bool, string> OnIvySubmitScoreEvent;

	public static event Action<bool, string> OnIvySubmitNameEvent;

	public static event Action<bool, string> OnIvyGetLeaderBoardsEvent;

	public static event Action<bool, string> OnIvyGetAllLeaderBoardsEvent;
	
	public static event Action<bool, string> OnIvyGetLeaderBoardsCountEvent;
	
	public static event Action<bool, string> OnIvyGetLeaderBoardsTitlesEvent;
	
	public static event Action<bool, string> OnIvyGetAllLeaderBoardsTitlesEvent;
	
	public static event Action<bool, string> OnIvySignInEvent;

	public static event Action<bool, string> OnIvyFeedbackEvent;

	public static event Action<bool, string> OnIvyGetMailEvent;

	public static event Action<bool> OnIvyHasNewMailEvent;
	
	public static event Action<bool> OnIvyVerifyMailEvent;

	public static event Action<bool, string> OnIvyGetNoticeEvent;

	public static event Action<bool, string> OnIvyGetSalesEvent;

	public static event Action<bool, string> OnIvyGetExtraEvent;

	public static event Action<bool, string> OnIvyGetMSecTimeEvent;
	
	public static event Action<bool> OnIvyVerifiedEvent;
	
	public static event Action<int> OnIvySalesPaymentTimesOutEvent;
	
	public static event Action<int> OnIvySalesPaymentSuccessEvent;
	
	public static event Action<int> OnIvySalesPaymentFailureEvent;
	
	public static event Action<int> OnIvySalesPaymentCancelEvent;
	
	/// <summary>
	/// Splits at the first '|' only. For example, "a|b|c" raises ("a", "b|c"). The event is skipped
	/// when data is null, has no '|', or starts with '|' (idx 0), so both parts are never empty on
	/// the left.
	/// </summary>
	void OnGetRank (string data)
	{
		if (data != null) {
			int idx = data.IndexOf ("|");
			if (idx > 0) {
				string params1 = data.Substring (0, idx);
				string params2 = data.Substring (idx + 1);
				OnGetRankEvent (params1, params2);
			}
		}
	}

	/// <summary>
	/// Follows the same first-'|' split and skip rules as OnGetRank.
	/// </summary>
	void OnGetLevelRank (string data)
	{
		if (data != null) {
			int idx = data.IndexOf("|");
			if (idx > 0) {
				string params1 = data.Substring (0, idx);
				string params2 = data.Substring (idx + 1);
				OnGetLevelRankEvent (params1, params2);
			}
		}
	}

	void OnGetMyselfRank (string data)
	{
		if (data != null) {
			int idx = data.IndexOf("|");
			if (idx > 0) {
				string params1 = data.Substring (0, idx);
				string params2 = data.Substring (idx + 1);
				OnGetMyselfRankEvent (params1, params2);
			}
		}
	}
	
	/// <summary>
	/// Each Success/Failure pair below feeds one event, with true for the Success method and false
	/// for the Failure method; data is passed unchanged.
	/// </summary>
	void OnIvySubmitScoreSuccess (string data)
	{
		OnIvySubmitScoreEvent (true, data);
	}
	
	void OnIvySubmitScoreFailure (string data)
	{
		OnIvySubmitScoreEvent (false, data);
	}
	
	void OnIvyGetLeaderBoardsSuccess (string data)
	{
		OnIvyGetLeaderBoardsEvent (true, data);
	}
	
	void OnIvyGetLeaderBoardsFailure (string data)
	{
		OnIvyGetLeaderBoardsEvent (false, data);
	}
	
	void OnIvyGetAllLeaderBoardsSuccess (string data)
	{
		OnIvyGetAllLeaderBoardsEvent (true, data);
	}
	
	void OnIvyGetAllLeaderBoardsFailure (string data)
	{
		OnIvyGetAllLeaderBoardsEvent (false, data);
	}
	
	void OnIvyGetLeaderBoardsCountSuccess (string data)
	{
		OnIvyGetLeaderBoardsCountEvent (true, data);
	}
	
	void OnIvyGetLeaderBoardsCountFailure (string data)
	{
		OnIvyGetLeaderBoardsCountEvent (false, data);
	}
	
	void OnIvyGetLeaderBoardsTitlesSuccess (string data)
	{
		OnIvyGetLeaderBoardsTitlesEvent (true, data);
	}
	
	void OnIvyGetLeaderBoardsTitlesFailure (string data)
	{
		OnIvyGetLeaderBoardsTitlesEvent (false, data);
	}
	
	void OnIvyGetAllLeaderBoardsTitlesSuccess (string data)
	{
		OnIvyGetAllLeaderBoardsTitlesEvent (true, data);
	}
	
	void OnIvyGetAllLeaderBoardsTitlesFailure (string data)
	{
		OnIvyGetAllLeaderBoardsTitlesEvent (false, data);
	}
	
	void OnIvySignInSuccess (string data)
	{
		OnIvySignInEvent (true, data);
	}
	
	void OnIvySignInFailure (string data)
	{
		OnIvySignInEvent (false, data);
	}
	
	void OnIvyFeedbackSuccess (string data)
	{
		OnIvyFeedbackEvent (true,data);
	}
	
	void OnIvyFeedbackFailure (string data)
	{
		OnIvyFeedbackEvent (false,data);
	}

	void OnIvyGetMailSuccess (string data)
	{
		OnIvyGetMailEvent (true, data);
	}
	
	void OnIvyGetMailFailure (string data)
	{
		OnIvyGetMailEvent (false, data);
	}
	
	/// <summary>
	/// After trimming, only the exact text "1" gives true. For example, " 1 " gives true, while
	/// "0", "true" or "yes" give false.
	/// </summary>
	void OnIvyHasNewMail (string data)
	{
		OnIvyHasNewMailEvent (data.Trim ().Equals ("1"));
	}
	
	void OnIvyVerifyMail (string data)
	{
		OnIvyVerifyMailEvent (data.Trim ().Equals ("1"));
	}

	void OnIvyGetNoticeSuccess (string data)
	{
		OnIvyGetNoticeEvent (true, data);
	}
	
	void OnIvyGetNoticeFailure (string data)
	{
		OnIvyGetNoticeEvent (false, data);
	}

	void OnIvyGetSalesSuccess (string data)
	{
		OnIvyGetSalesEvent (true, data);
	}
	
	void OnIvyGetSalesFailure (string data)
	{
		OnIvyGetSalesEvent (false, data);
	}

	void OnIvyGetExtraSuccess (string data)
	{
		OnIvyGetExtraEvent (true, data);
	}
	
	void OnIvyGetExtraFailure (string data)
	{
		OnIvyGetExtraEvent (false, data);
	}

	void OnIvyGetMSecTimeSuccess (string data)
	{
		OnIvyGetMSecTimeEvent (true, data);
	}
	
	void OnIvyGetMSecTimeFailure (string data)
	{
		OnIvyGetMSecTimeEvent (false, data);
	}
	
	/// <summary>
	/// Uses the same rule as OnIvyHasNewMail: only a trimmed "1" is true.
	/// </summary>
	void OnIvyVerified (string data)
	{
		OnIvyVerifiedEvent (data.Trim ().Equals ("1"));
	}
	
	/// <summary>
	/// Sales payment messages carry a single integer, not the "int:text" pair, and parseInt turns
	/// unparsable text into 0.
	/// </summary>
	void OnIvySalesPaymentTimeout (string data)
	{
		OnIvySalesPaymentTimesOutEvent (parseInt (data));
	}
	
	void OnIvySalesPaymentSuccess (string data)
	{
		OnIvySalesPaymentSuccessEvent (parseInt (data));
	}
	
	void OnIvySalesPaymentFailure (string data)
	{
		OnIvySalesPaymentFailureEvent (parseInt (data));
	}
	
	void OnIvySalesPaymentCancel (string data)
	{
		OnIvySalesPaymentCancelEvent (parseInt (data));
	}

	void OnIvySubmitNameSuccess (string data)
	{
		OnIvySubmitNameEvent (true,data);
	}
	
	void OnIvySubmitNameFailure (string data)
	{
		OnIvySubmitNameEvent (false,data);
	}
}

/*
 * Wraps a single Android Java class behind one lazily created instance, so that Unity game code
 * can reach ads, billing, leaderboards, achievements, cloud saves, sign-in, analytics and other
 * native calls through plain C# methods. Init must run first, because it loads the Java class and
 * hands it the current activity. Each later method checks the stored class handle and forwards its
 * arguments through CallStatic, or, when the handle is null, does nothing or returns a fixed
 * default. Calls whose results arrive later subscribe a one-shot handler to a FacadeListener event
 * before making the call, and that handler removes itself after its first invocation.
 */
using UnityEngine;
using System.Collections;
using System;

public sealed class Facade {
        /// <summary>
        /// Handle to the Java bridge class. It stays null until Init succeeds and goes back to null
        /// if Init throws, so every wrapper checks it before calling into Java.
        /// </summary>
        private AndroidJavaClass _class;

        /// <summary>
        /// Private so that instances can only come from Instance.
        /// </summary>
        private Facade () {
        }

        #region Singleton
        private static Facade _instance = null;

        /// <summary>
        /// Created on first access and never replaced or cleared afterwards, so every caller shares
        /// the same _class handle.
        /// </summary>
        public static Facade Instance {
                get {
                        if (_instance == null) {
                                _instance = new Facade ();
                        }
                        return _instance;
                }
        }
        #endregion

        /// <summary>
        /// Returns at once once the handle is set, so repeated calls do nothing after a success.
        /// After a failure the handle is null again, so a later call runs the whole setup once
        /// more.
        /// </summary>
        public void Init() {
                if (_class != null)
                        return;
                try {
                        // Attached before OnCreate is called. Each time this runs, it adds one
                        // more handler that passes the Java side's GetConfData string to
                        // IvyConf.Init.
                        FacadeListener.OnSdkInitSuccessEvent += delegate(string data) {
                                IvyConf.Init(GetConfData());
                        };
                        // Enables the listener component, which the events used throughout this
                        // class belong to.
                        FacadeListener.Instance.enabled = true;
                        _class = new AndroidJavaClass("com.h.a.z.u.Facade4Unity");
                        if (_class != null)
                        {
                                AndroidJNIHelper.debug = true;
                                // Fetches the running Unity activity from
                                // UnityPlayer.currentActivity and passes it to the Java OnCreate.
                                // The using blocks release both Java references once the call
                                // returns.
                                using (AndroidJavaClass mActivityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                                {
                                        using (AndroidJavaObject mActivity = mActivityClass.GetStatic<AndroidJavaObject>("currentActivity"))
                                        {
                                                _class.CallStatic("OnCreate", mActivity);
                                        }
                                }
                        }
                } catch (Exception e) {
                        // Any failure in loading the class or calling OnCreate ends up here. It
                        // logs only the stack trace and leaves the bridge disabled.
                        UnityEngine.Debug.LogWarning(e.StackTrace);
                        _class = null;
                }
        }

        public int GetAppId() {
                if (_class != null)
                        return _class.CallStatic<int> ("GetAppId",0);
                else
                        return 0;
        }

        public string GetProperty(string key) {
                if (_class != null)
                        return _class.CallStatic<string>("GetProperty", key);
                else
                        return null;
        }

        public void ShowInterstitial (AD_POS pos) {
                if (_class != null)
                        _class.CallStatic ("ShowInterstitial", (int)pos);
        }

	public void ShowBanner (BANNER_SIZE size, AD_POS pos) {
		if (_class != null)
			_class.CallStatic ("ShowBanner", (int)size, (int)pos);
	}

	public void CloseBanner () {
		if (_class != null)
			_class.CallStatic ("CloseBanner");
	}

        public void SetAdEnabled(bool value) {
                if (_class != null)
                        _class.CallStatic("SetAdEnabled", value);
        }

        public bool GetAdEnabled() {
                if (_class != null)
                        return _class.CallStatic<bool>("GetAdEnabled");
                // Without the bridge, ads are reported as enabled, unlike most boolean getters
                // here, which fall back to false.
                return true;
        }

        public void HideAd(AD_MODE mode) {
                if (_class != null)
                        _class.CallStatic("HideAd", (int)mode);
        }

        public void ShowAd(AD_MODE mode, AD_POS pos) {
                if (_class != null)
                        _class.CallStatic("ShowAd", (int)mode, (int)pos);
        }

        public bool IsMusicOn() {
                if (_class != null)
                        return _class.CallStatic<bool>("IsMusicOn");
                return false;
        }

	public void ShowMoreGame (bool useWebview = true) {
		if (_class != null)
                        _class.CallStatic("ShowMoreGame", useWebview);
	}

        public void ShowInWebView(string url) {
                if (_class != null)
                        _class.CallStatic("ShowInWebView", url);
        }

        public bool IsHasMoreGame() {
                if (_class != null)
                        return _class.CallStatic<bool>("IsHasMoreGame");
                return false;
        }

        public string GetMoreUrl() {
                if (_class != null)
                        return _class.CallStatic<string>("GetMoreUrl");
                // Without the bridge, a fixed built-in URL string is returned instead of a value
                // from the Java side.
                return "http://more-games.example/mobile/more";
        }

        public string GetLangCode() {
                if (_class != null)
                        return _class.CallStatic<string>("GetLangCode");
                // Falls back to "en" when the bridge is not initialised.
                return "en";
        }

        public string GetCountryCode() {
                // With no bridge the result is "CN". Otherwise the Java value is returned.
                if (_class == null)
                        return "CN";
                if (_class != null)
                        return _class.CallStatic<string>("GetCountryCode");
                else
                        return "US";
        }

        public string GetUniqueIdentifier() {
                // With no bridge, Unity's device identifier is passed through MCryptUtil.Md5. With
                // the bridge, the Java side supplies the identifier.
                if (_class == null)
                        return MCryptUtil.Md5(SystemInfo.deviceUniqueIdentifier);
                if (_class != null)
                        return _class.CallStatic<string>("GetUniqueIdentifier");
                else
                        return MCryptUtil.Md5(SystemInfo.deviceUniqueIdentifier);
        }

	public bool HasFreeCoin () {
		if (_class != null)
			return _class.CallStatic<bool>("HasFreeCoin");
		return false;
	}

	public void ShowFreeCoin () {
		if (_class != null)
			_class.CallStatic("ShowFreeCoin");
	}

	public void OnResume() {
		if (_class != null) 
			_class.CallStatic("OnResume");		
	}

	public void OnPause() {
		if (_class != null) 
			_class.CallStatic("OnPause");	
	}
	
	public void OnStart() {
		if (_class != null) 
			_class.CallStatic("OnStart");		
	}

	public void OnStop() {
		if (_class != null) 
			_class.CallStatic("OnStop");		
	}
	
	public void OnDestroy () {
		if (_class != null) 
			_class.CallStatic ("OnDestroy");		
	}
        
        public void OnQuit () {
		// The Java OnQuit is called with a bool return type, but its result is not used.
		if (_class != null)
                        _class.CallStatic<bool>("OnQuit");
        }

        public bool IsBillingPurchased(int billingId) {
                if (_class != null)
                        return _class.CallStatic<bool>("IsBillingPurchased", billingId);
                return false;
        }

	public bool IsBillingSupported () {
		if (_class != null)
			return _class.CallStatic<bool>("IsBillingSupported");
		return false;
	}

	public void DoBilling (int billingId) {
		if (_class != null)
			_class.CallStatic ("DoBilling", billingId);
	}

        public string PaymentJson() {
                // Returns the Java side's raw payment JSON string, or null when the bridge is not
                // initialised.
                if (_class != null)
                        return _class.CallStatic<string>("PaymentJson");
                return null;
        }

        public Hashtable PaymentInfo() {
                // Decodes the payment JSON. If the decoded value is not a Hashtable, the as cast
                // yields null, just as it does when no JSON is available.
                string data = PaymentJson();
                if (data != null)
                        return MiniJSON.jsonDecode(data) as Hashtable;
                else
                        return null;
        }

        /// <summary>
        /// The left and right button labels default to empty strings, and those empty strings are
        /// still sent to Java.
        /// </summary>
        public void ShowAlertDialog(string title, string msg, string centerBtn, string leftBtn="", string rightBtn="", bool cancelable=true) {
                if (_class != null)
                        _class.CallStatic("ShowAlertDialog", title, msg, centerBtn, leftBtn, rightBtn, cancelable);
        }
	
	
	public void Toast (string msg, bool isLong = true) {
		if (_class != null)
			_class.CallStatic ("Toast", msg, isLong);
	}
	
	public bool HasAuthorised () {
		if (_class != null) 
			return _class.CallStatic<bool>("HasAuthorised");
		return false;
	}

	public void ShowLeaderBoards (string leaderBoardId) {
		if (_class != null)
			_class.CallStatic ("ShowLeaderBoards", leaderBoardId);
	}

	public void ShowAllLeaderBoards () {
		if (_class != null)
			_class.CallStatic ("ShowAllLeaderBoards");
	}

	public void SubmitScore (string leaderboardId, long score) {
		if (_class != null)
			_class.CallStatic ("SubmitScore", leaderboardId, score);
	}

	public void ShowAchievements () {
		if (_class != null)
			_class.CallStatic ("ShowAchievements");
	}

	public void UnlockAchievement (string achievementId) {
		if (_class != null)
			_class.CallStatic ("UnlockAchievement", achievementId);
	}

	public void RevealAchievement (string achievementId) {
		if (_class != null)
			_class.CallStatic ("RevealAchievement", achievementId);
	}

	public void IncrementAchievement(string achievementId, int numSteps) {
		if (_class != null) 
			_class.CallStatic ("IncrementAchievement", achievementId, numSteps);
	}

	/// <summary>
	/// A null callback still triggers the load, but the result then reaches only other
	/// FacadeListener subscribers.
	/// </summary>
	public void LoadAchievements(Action<string> onComplete=null) {
		if (_class != null) {
                        if (onComplete!=null) {
                                // Declared as null first so the anonymous method can refer to
                                // itself and unsubscribe after its first result. Each call adds
                                // its own handler, so if two loads are pending, one completion
                                // event fires both callbacks.
                                Action<string> onResult = null;
                                onResult = delegate(string json) {
                                        FacadeListener.OnLoadAchievementsCompleteEvent -= onResult;
                                        onComplete(json);
                                };
                                // Subscribed before the Java call, so a result raised during that
                                // call is still delivered.
                                FacadeListener.OnLoadAchievementsCompleteEvent += onResult;
                        }
                        _class.CallStatic ("LoadAchievements");
                }
	}

	public void SaveToCloud (int keyNum, string bytes) {
		if (_class != null)
			_class.CallStatic ("SaveToCloud", keyNum, bytes);
	}

	/// <summary>
	/// The result handler is registered only when at least one callback is given. The bool from the
	/// event picks onSuccess or onFail, and both receive the event's data string.
	/// </summary>
	public void LoadFromCloud (int keyNum, Action<string> onSuccess, Action<string> onFail=null) {
		if (_class != null) {
			if (onSuccess!=null || onFail != null) {
				Action<bool, string> onResult = null;
				onResult = delegate(bool success, string data) {
					// A null data string calls neither callback, but the handler is still removed,
					// so that result ends the wait.
					if (data != null) {
						if (success) {
							if (onSuccess != null) {
								onSuccess(data);
							}
						} else {
							if (onFail != null) {
								onFail(data);
							}

						}
					}
					FacadeListener.OnGoogleCloudLoadResultEvent -= onResult;
				};
				FacadeListener.OnGoogleCloudLoadResultEvent += onResult;
			}
			_class.CallStatic ("LoadFromCloud", keyNum);
		}
	}

	/// <summary>
	/// SignOut and SignIn both listen on GoogleAuthResultEvent. While both are pending, each
	/// handler sees every auth result and removes itself after the first one, whatever that result
	/// is.
	/// </summary>
	public void SignOut (Action onSuccess, Action<string> onFail=null) {
		if (_class != null) {
			if (onSuccess!=null || onFail != null) {
				Action<string> onSignoutResult = null;
				onSignoutResult = delegate(string data) {
					if (data != null) {
						// Only the prefixes "signedout" and "error" are acted on. Any other
						// string, such as one starting with "success", calls neither callback but
						// still unsubscribes.
						if (data.StartsWith("signedout")) {
							if (onSuccess != null) {
								onSuccess();
							}
						} else if (data.StartsWith("error")) {
							if (onFail != null) {
								onFail(data);
							}				
						}
					}
					FacadeListener.GoogleAuthResultEvent -= onSignoutResult;
				};
				FacadeListener.GoogleAuthResultEvent += onSignoutResult;
			}
			_class.CallStatic("SignOut");
		}
	}

	/// <summary>
	/// Both callbacks are optional. With neither given, no handler is attached and sign-in is only
	/// started.
	/// </summary>
	public void SignIn (Action onSuccess=null, Action<string> onFail=null) {
		if (_class != null) {
			if (onSuccess!=null || onFail != null) {
				Action<string> onSigninResult = null;
				onSigninResult = delegate(string data) {
					if (data != null) {
						// A "success" prefix calls onSuccess and an "error" prefix passes the
						// whole string to onFail. Other strings are ignored, but the handler is
						// still removed.
						if (data.StartsWith("success")) {
							if (onSuccess != null) {
								onSuccess();
							}
						} else if (data.StartsWith("error")) {
							if (onFail != null) {
								onFail(data);
							}							
						}
					}
					FacadeListener.GoogleAuthResultEvent -= onSigninResult;
				};
				FacadeListener.GoogleAuthResultEvent += onSigninResult;
			}
			_class.CallStatic ("SignIn");
		}
	}

	public void Share (string title, string text, bool capture) {
		if (_class != null) {
			_class.CallStatic ("Share", title, text, capture);
		}
	}

	/// <summary>
	/// This overload sends only the capture flag. The other overload also sends a title and text.
	/// </summary>
	public void Share (bool capture) {
		if (_class != null) {
			_class.CallStatic ("Share", capture);
		}
	}

        /// <summary>
        /// A null appid calls the parameterless Java GetXData. Any other value, including an empty
        /// string, is passed to the one-argument form.
        /// </summary>
        public string GetXData(string appid=null) {
                if (_class != null) {
                        if (appid==null)
                                return _class.CallStatic<string>("GetXData");
                        else
                                return _class.CallStatic<string>("GetXData", appid);
                }
                return null;
        }

	public void TrackView (string appScreen) {
		if (_class != null) {
			_class.CallStatic ("TrackView", appScreen);
		}
	}

	public void TrackEvent (string action, string label, long value) {
		if (_class != null) {
			_class.CallStatic ("TrackEvent", action, label, value);
		}
	}

	/// <summary>
	/// Which Java overload receives the call depends on the argument count: this one sends four
	/// arguments, and the overload above sends three.
	/// </summary>
	public void TrackEvent (string category, string action, string label, long value) {
		if (_class != null) {
			_class.CallStatic ("TrackEvent", category, action, label, value);
		}
	}

	public void TrackException (string description, string fatal) {
		if (_class != null) {
			_class.CallStatic ("TrackException", description, fatal);
		}
	}

	public void TrackSocial (string network, string action, string target) {
		if (_class != null) {
			_class.CallStatic ("TrackSocial", network, action, target);
		}
	}

	public void TrackTiming (string category, long intervalInMilliseconds, string name, string label) {
		if (_class != null) {
			_class.CallStatic ("TrackTiming", category, intervalInMilliseconds, name, label);
		}
	}

	public void SendTJEvent (string eventName) {
		if (_class != null) {
			_class.CallStatic ("SendTJEvent", eventName);
		}
	}

        /// <summary>
        /// Also read by the handler that Init attaches, which feeds the result to IvyConf.Init
        /// after the SDK reports a successful start.
        /// </summary>
        public string GetConfData() {
                if (_class != null) {
                        return _class.CallStatic<string>("GetConfData");
                } 
                return null;
        }


        public void Boost() {
                if (_class != null) {
                        _class.CallStatic("Boost");
                }
        }

        public string GetIvyUID() {
                if (_class != null) {
                        return _class.CallStatic<string>("GetIvyUID");
                       
                } 
                return null;
        }
	
        public void ShowIvyLeaderBoards() {
                if (_class != null) {
                        _class.CallStatic("ShowIvyLeaderBoards");
                }
        }

        public void ShowIvyAllLeaderBoards() {
                if (_class != null) {
                        _class.CallStatic("ShowIvyAllLeaderBoards");
                }
        }

        public void SubmitIvyScore(string leaderboardId, long score, string data="") {
                if (_class != null) {
                        _class.CallStatic("SubmitIvyScore", leaderboardId, score, data);
                }
        }

        public void RequestIvyLeaderBoardsData(string leaderBoardId, int start, int end) {
                if (_class != null) {
                        _class.CallStatic("RequestIvyLeaderBoardsData", leaderBoardId, start, end);
                }
        }

        public void RequestIvyAllLeaderBoardsData(int start, int end) {
                if (_class != null) {
                        _class.CallStatic("RequestIvyAllLeaderBoardsData", start, end);
                }
        }

        public void RequestIvyLeaderBoardsCount(string leaderBoardId) {
                if (_class != null) {
                        _class.CallStatic("RequestIvyLeaderBoardsCount", leaderBoardId);
                }
        }

        public void RequestIvyLeaderBoardsTitle(string leaderBoardId, string langCode) {
                if (_class != null) {
                        _class.CallStatic("RequestIvyLeaderBoardsTitle", leaderBoardId, langCode);
                }
        }

        public void RequestIvyAllLeaderBoardsTitles(string langCode) {
                if (_class != null) {
                        _class.CallStatic("RequestIvyAllLeaderBoardsTitles", langCode);
                }
        }

        public void SignInIvyloud(string identity) {
                if (_class != null) {
                        _class.CallStatic("SignInIvyloud", identity);
                }
        }

        public void FeedbackIvyloud(int type, string tag, string content) {
                if (_class != null) {
                        _class.CallStatic("FeedbackIvyloud", type, tag, content);
                }
        }

        public void RequestIvyMail(int s, int e) {
                if (_class != null) {
                        _class.CallStatic("RequestIvyMail", s, e);
                }
        }

        public void RequestIvyHasNewMail() {
                if (_class != null) {
                        _class.CallStatic("RequestIvyHasNewMail");
                }
        }

        public void VerifyIvyMail(int mailId) {
                if (_class != null) {
                        _class.CallStatic("VerifyIvyMail", mailId);
                }
        }

        public void RequestIvyNotice() {
                if (_class != null) {
                        _class.CallStatic("RequestIvyNotice");
                }
        }

        public void RequestIvySales(int idx, bool autoShow) {
                if (_class != null) {
                        _class.CallStatic("RequestIvySales", idx, autoShow);
                }
        }

        /// <summary>
        /// Sends the language enum as its int value, so the numbering of LANG_CODE must match what
        /// the Java method expects. The same rule applies to the AD_POS, BANNER_SIZE and AD_MODE
        /// casts above.
        /// </summary>
        public void RequestIvySales(int idx, LANG_CODE langCode, bool autoShow) {
                if (_class != null) {
                        _class.CallStatic("RequestIvySales", idx, (int)langCode, autoShow);
                }
        }

        /// <summary>
        /// Starts the time request without a callback. The result is then available only to
        /// FacadeListener.OnIvyGetMSecTimeEvent subscribers.
        /// </summary>
        public void RequestIvyMSecTime() {
                if (_class != null) {
                        _class.CallStatic("RequestIvyMSecTime");
                }
        }

        /// <summary>
        /// A null action still starts the request, just as the parameterless overload does.
        /// </summary>
        public void RequestIvyMSecTime(Action<long> getTimeAction) {
                if (_class != null) {
                        if (getTimeAction != null) {
                                Action<bool, string> onResult = null;
                                onResult = delegate(bool flag, string data) {
                                        // A true flag with a non-null string is treated as the
                                        // server time in milliseconds. An unparsable string is
                                        // logged and reported as 0.
                                        if (flag && data != null) {
                                                long ctime = 0;
                                                try { ctime = long.Parse(data); }
                                                catch (Exception e) { ctime = 0; Debug.Log(e.Message); }
                                                if (getTimeAction != null) getTimeAction(ctime);
                                        }
                                        else {
                                                // When the native result fails or is null, the time
                                                // is computed locally. Both the 1970 epoch and the
                                                // current time are local times, so their difference
                                                // approximates milliseconds since the Unix epoch.
                                                DateTime BeginTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
                                                DateTime NowTime = DateTime.Now;
                                                // Rounding is away from zero, so a difference of
                                                // 1234.5 ms is reported as 1235.
                                                long ctime = (long)Math.Round((NowTime - BeginTime).TotalMilliseconds, MidpointRounding.AwayFromZero);
                                                getTimeAction(ctime);
                                        }
                                        // Removed after the first result, whether the server time
                                        // or the local time was used, so a later time event will
                                        // not call this action again.
                                        FacadeListener.OnIvyGetMSecTimeEvent -= onResult;
                                } ;
                                FacadeListener.OnIvyGetMSecTimeEvent += onResult;
                        }
                        _class.CallStatic("RequestIvyMSecTime");
                }
        }

        public void RequestIvyExtra(int version) {
                if (_class != null) {
                        _class.CallStatic("RequestIvyExtra", version);
                }
        }

        /// <summary>
        /// Sends the key as well. With only the version argument, the one-argument Java method is
        /// called.
        /// </summary>
        public void RequestIvyExtra(int version, string key) {
                if (_class != null) {
                        _class.CallStatic("RequestIvyExtra", version, key);
                }
        }

        public void RequestIvyName() {
                if (_class != null) {
                        _class.CallStatic("RequestIvyName");
                }
        }

        public void SubmitIvyName(string name) {
                if (_class != null) {
                        _class.CallStatic("SubmitIvyName", name);
                }
        }

        public void VerifyIvyode(string code) {
                if (_class != null) {
                        _class.CallStatic("VerifyIvyode", code);
                }
        }
	/// <summary>
	/// Takes no arguments, and like every void wrapper here it is silently skipped until Init has
	/// set the Java class handle.
	/// </summary>
	public void GotoGooglePlay() {
		if (_class != null) {
			_class.CallStatic("GotoGooglePlay");
		}
	}
}

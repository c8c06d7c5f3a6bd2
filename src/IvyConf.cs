/*
 * Holds a JSON app configuration decoded once into a static Hashtable and exposes typed read-only
 * properties over it. Each property reads one key and returns a default when the configuration is
 * missing or the key is absent. Numeric flags count as on only when they equal 1, and two URL
 * properties replace "%s" with a code chosen from the system language.
 */
using System;
using System.Collections;
using UnityEngine;

public class IvyConf
{
    static Hashtable conf = null;

    /// <summary>
    /// Only the first decode that yields a Hashtable is kept, and later calls return early. If the
    /// JSON does not decode to an object, conf stays null, so hasInit stays false and a later call
    /// can retry.
    /// </summary>
    public static void Init(string confdata) {
        if (conf != null) {
            return;
        }
        conf = MiniJSON.jsonDecode (confdata) as Hashtable;
    }

    public static bool hasInit {
        get {
            return conf != null;
        }
    }

    /// <summary>
    /// The stored value must already be of type T, or the cast throws InvalidCastException.
    /// </summary>
    static T GetKey<T>(string key, T orElse) {
        if (conf != null && conf.ContainsKey (key)) {
            return (T)conf[key];
        }
        return orElse;
    }

    /// <summary>
    /// Convert.ToInt32 accepts any numeric type or a numeric string, so 1, 1.0 and "1" all give 1.
    /// </summary>
    static int GetKeyAsInt(string key, int orElse)
    {
        if (conf != null && conf.ContainsKey(key)) {
            return Convert.ToInt32(conf[key]);
        }
        return orElse;
    }

    public static int appId {
        get {
            return GetKeyAsInt ("appid", 0);
        }
    }

    /// <summary>
    /// Only exactly 1 turns a flag on; 0, 2 or a missing key all give false.
    /// </summary>
    public static bool isPaymentOn {
        get {
            return (GetKeyAsInt ("payment", 0) == 1 ? true : false);
        }
    }

    public static bool isShowSplash {
        get {
            return (GetKeyAsInt ("splash", 0) == 1 ? true : false);
        }
    }

    public static bool voteOn {
        get {
            return GetKeyAsInt ("vote", 0) == 1 ? true : false;
        }
    }

    public static string voteUrl {
        get {
            return GetKey<string> ("voteurl", null);
        }
    }

    /// <summary>
    /// Replaces every "%s" with "cn" when the system language name starts with "Chinese" (for
    /// example ChineseSimplified), and with "us" otherwise. A missing key returns null.
    /// </summary>
    public static string voteUrlLocalize {
        get {
            var url = GetKey<string> ("voteurl", null);
            if (url != null) {
                return url.Replace ("%s", Application.systemLanguage.ToString().StartsWith ("Chinese") ? "cn" : "us");
            } else {
                return url;
            }
        }
    }
    
    public static bool moreOn {
        get {
            return GetKeyAsInt ("more", 0) == 1 ? true : false;
        }
    }

    /// <summary>
    /// Uses the same substitution as voteUrlLocalize, but with the codes "zh" and "en".
    /// </summary>
    public static string moreUrl {
        get {
            var url = GetKey<string> ("moreurl", null);
            if (url != null) {
                return url.Replace ("%s", Application.systemLanguage.ToString().StartsWith ("Chinese") ? "zh" : "en");
            } else {
                return url;
            }
        }
    }

    public static string rank_api_url {
        get {
            return GetKey<string>("rank_api_url", null);
        }
    }

    public static string rank_url {
        get {
            return GetKey<string>("rank_url", null);
        }
    }

    public static bool googleService {
        get {
            return GetKeyAsInt ("has_gs", 0) == 1;
        }
    }
}

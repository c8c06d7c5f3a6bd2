/*
 * Keeps one persistent manager for the Play Games services and for the counters behind
 * achievements. Awake keeps the first instance across scene loads, destroys later copies,
 * activates the Play Games platform, signs in and initialises Facade. Other scripts write the
 * public counters, for example GameMenu sets the score, coins and toys and UpgradeMenu sets
 * purchase counts. Each frame, Update compares every counter with narrow windows and reports full
 * progress on the matching achievement. This repeats on every frame in which a counter stays
 * inside its window.
 */
using GooglePlayGames;
using UnityEngine;

public class GooglePlayManager : MonoBehaviour
{
    /// <summary>
    /// Set by Awake or by the first Instance read, whichever happens first.
    /// </summary>
    private static GooglePlayManager _instance;
    public static GooglePlayManager Instance
    {
        get
        {
            // Lazy lookup for callers that run before Awake; a GooglePlayManager must exist in the
            // loaded scene, since FindObjectOfType returns null otherwise and the next line then
            // fails.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GooglePlayManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    // Counters used for achievements.
    //----------------------------------------
    public int GameScore;
    public int GameCoins;
    public int rollCount;
    public int jumpCount;
    public int babyCart;
    public int toyCount;
    public int flyingDiskCount;
    public int babyCartCollectedCount;
    public int buyBabyCartCount;
    public int buyHeartCount;
    public bool isUsingPowerUp = false;
    //----------------------------------------

    void Awake()
    {
        // The first instance becomes the singleton and persists; if the getter already assigned
        // this same object, it falls through and still initialises.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }

        else if (this != _instance)
        {
            // A duplicate returns here, so activation, sign-in and Facade.Init run only for the
            // instance that is kept.
            Destroy(gameObject);
            return;
        }

        // Activation comes before Authenticate, which goes through PlayGamesPlatform.Instance.
        ActivateGooglePlayGames();
        Authenticate();

        Facade.Instance.Init();
    }
    void Start()
    {
        OnEnable();
    }

    //IAP
    public void QueryInventory()
    {
        string[] skus = new string[]
            {
                "fr_cp.100000",
                "fr_cp.200000",
                "fr_cp.400000",
                "fr_cp.800000",
                "fr_cp.1200000"
            };
        // Passes the five product identifiers above to GoogleIAB.queryInventory.
        GoogleIAB.queryInventory(skus);
    }

    public void ActivateGooglePlayGames()
    {
        PlayGamesPlatform.Activate();
    }


    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");
        }
        else
        {
            Debug.Log("Failed to authenticate");
        }
    }

    public void Authenticate()
    {
        // Sign-in runs asynchronously; ProcessAuthentication only logs the outcome.
        PlayGamesPlatform.Instance.Authenticate(ProcessAuthentication);
    }

    public bool IsAuthenticated()
    {
        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

    public void UnlockAchievement(string key)
    {
        // Progress of 100 marks the achievement as fully complete.
        PlayGamesPlatform.Instance.ReportProgress(key, 100, (bool result) =>
        {
            if (result)
            {
                Debug.Log("Successfully reported achievement progress");
            }
            else
            {
                Debug.Log("Failed to report achievement");
            }
        });
    }

    public void ShowAchievements()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    public void SubmitScoreToLeaderboard(int score)
    {
        // The callback's result only decides which message is logged.
        PlayGamesPlatform.Instance.ReportScore(score, "YOUR_LEADERBOARD_ID", (bool result) =>
        {
            if (result)
            {
                Debug.Log("Successfully reported score");
            }
            else
            {
                Debug.Log("Failed to report score");
            }
        });
    }

    public void ShowLeaderboard()
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    void Update()
    {
        #region HighScores
        // Each band is 100 points wide, so reporting stops once the score climbs past it; for
        // example 30050 reports the first ID and 30100 reports none. The else-if chain reports at
        // most one band from this group per frame.
        if (GameScore >= 30000 && GameScore < 30100) //30,000
        {
            UnlockAchievement("YOUR_ACHIEVEMENT_ID_01");
        }
        else if (GameScore >= 60000 && GameScore < 60100) //60,000
        {
            UnlockAchievement("YOUR_ACHIEVEMENT_ID_02");            
        }
        else if (GameScore >= 90000 && GameScore < 90100) //90,000
        {
            UnlockAchievement("YOUR_ACHIEVEMENT_ID_03");
        }
        else if (GameScore >= 120000 && GameScore < 120100) //120,000
        {
            UnlockAchievement("YOUR_ACHIEVEMENT_ID_04");
        }

		    // A second, independent chain with 50-point bands that applies only while
		    // isUsingPowerUp is false, so a score of 60020 can report both ID_02 and ID_06 in the
		    // same frame.
		    if (GameScore >= 20000 && GameScore < 20050 && !isUsingPowerUp) //20,000
        {
            UnlockAchievement("YOUR_ACHIEVEMENT_ID_05");
        }
        else if (GameScore >= 60000 && GameScore < 60050 && !isUsingPowerUp) //60,000
        {
            UnlockAchievement("YOUR_ACHIEVEMENT_ID_06");
        }
        else if (GameScore >= 90000 && GameScore < 90050 && !isUsingPowerUp) //90,000
        {
            UnlockAchievement("YOUR_ACHIEVEMENT_ID_07");
        }
        else if (GameScore >= 120000 && GameScore < 120050 && !isUsingPowerUp) //120,000
        {
            UnlockAchievement("YOUR_ACHIEVEMENT_ID_08");
        }
        else if (GameScore >= 2000000 && GameScore < 2000050 && !isUsingPowerUp) //2,000,000
        {
            UnlockAchievement("YOUR_ACHIEVEMENT_ID_09");
        }
        #endregion
        
        #region Coins
        // Coin bands are 50 coins wide, checked against the run's coin count that GameMenu sends
        // each frame.
        if (GameCoins >= 300 && GameCoins < 350) //300
        {
            UnlockAchievement("YOUR_ACHIEVEMENT_ID_10");
        }
        else if (GameCoins >= 600 && GameCoins < 650) //600
        {
            UnlockAchievement("YOUR_ACHIEVEMENT_ID_11");
        }
        else if (GameCoins >= 900 && GameCoins < 950) //900
        {
            UnlockAchievement("YOUR_ACHIEVEMENT_ID_12");
        }
        else if (GameCoins >= 1200 && GameCoins < 1250) //1200
        {
            UnlockAchievement("YOUR_ACHIEVEMENT_ID_13");
        }
        #endregion

        #region Movement

		// Roll and jump bands are five counts wide; for example a rollCount of 52 reports ID_14.
		if (rollCount >= 50 && rollCount < 55) //50
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_14");
		}
		else if (rollCount >= 80 && rollCount < 85) //80
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_15");
		}
		else if (rollCount >= 100 && rollCount < 105) //100
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_16");
		}

		if (jumpCount >= 50 && jumpCount < 55) //50
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_17");
		}
		else if (jumpCount >= 70 && jumpCount < 75) //70
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_18");
		}
		else if (jumpCount >= 90 && jumpCount < 95) //90
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_19");
		}

		// Uses the combined total, so 30 jumps and 22 rolls (52) reports ID_20.
		if ((jumpCount + rollCount) >= 50 && (jumpCount + rollCount) < 55) //50
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_20");
		}
		
        #endregion
        
        #region Power-Ups

		if (babyCart >= 10 && babyCart < 12) //10
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_21");
		}
		else if (babyCart >= 20 && babyCart < 22) //20
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_22");
		}

		if (toyCount >= 10 && toyCount < 12) //10
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_23");
		}
		else if (toyCount >= 20 && toyCount < 22) //20
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_24");
		}

		// The window 1 to 1 reports only while exactly one disk has been counted.
		if (flyingDiskCount >= 1 && flyingDiskCount < 2) //first flying disk
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_25");
		}

		if (babyCartCollectedCount >= 1 && babyCartCollectedCount < 2) //first baby cart
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_26");
		}

		// UpgradeMenu sets this to the number of carts held after a purchase, so it reports while
		// that number is 10 or 11.
		if (buyBabyCartCount >= 10 && buyBabyCartCount < 12) //10
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_27");
		}
		
		if (buyHeartCount >= 5 && buyHeartCount < 7) //5
		{
			UnlockAchievement("YOUR_ACHIEVEMENT_ID_28");
		}
		
    #endregion
    }

    private void OnEnable()
    {
    }

    private void OnApplicationPause(bool paused)
    {
    }

    private void OnDisable()
    {
    }
    public void ShowAd()
    {
        
    }

}

/*
 * Drives the in-run HUD and the pause, game-over, extra-life, score, high-score and upgrade panels
 * for one run. Each frame, Update copies the run's coins and a distance score (ten points per unit
 * of the player's z position) to labels and to GooglePlayManager's achievement counters.
 * OnGameOver waits, then either offers the extra-life panel while unused hearts remain or calls
 * EndGame. EndGame totals the score and writes coins, power-up counts and the high score to
 * PlayerPrefs. Power-up counts are read from PlayerPrefs at Start and spent through separate used
 * counters, which are subtracted only when EndGame saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameMenu : MonoBehaviour
{
	public UIPanel gameScreen;
	public UIPanel gameScore;
	public UIPanel pauseScreen;
	public UIPanel scoreScreen;
	public UIPanel menuConfirm;
	public UIPanel lifeScreen;
	public UIPanel highScoreScreen;
	public UIPanel upgradeScreen;
	/// <summary>
	/// Found on this same GameObject in Start; OnUpgradesClicked calls InitializeMenu on it before
	/// the upgrade panel is shown.
	/// </summary>
	private UpgradeMenu upgrades;
	
	public Transform basePlayer;
	private playerCollision player;
	private playerMovement playerMovement;
	
	//Game ui
	public UILabel countdown;
	public UILabel coins;
	public UILabel score;
	
	//Score UI
	public UILabel totalCoins;
	public UILabel toys;
	public UILabel hearts;
	
	//Highscore UI
	private bool isHighScore;
	public UILabel highScore;
	
	//Extra Life UI
	public UILabel finalCoins;
	public UILabel finalScore;
	
    //Power-ups
    public Transform babyCartFlash;
	
	public Transform[] heartFills;
	
	/// <summary>
	/// Index of the visible entry in heartFills, from 0 to 2; ResetLife sets it to 0 and
	/// LifeThresholdDown advances it.
	/// </summary>
	private int heartLevel;

    /// <summary>
    /// Power-up 5 count read once in Start; BabyCartActivate spends against it through
    /// UsedUpgrade5Amount, and EndGame saves the difference.
    /// </summary>
    private int Upgrade5Amount;
    private int UsedUpgrade5Amount;
    
    /// <summary>
    /// Heart count; OnGameOver and EndGame read it again from PlayerPrefs, so a value written there
    /// since Start, such as by UpgradeMenu.Purchase, is picked up.
    /// </summary>
    private int Upgrade6Amount;
    private int UsedUpgrade6Amount;
    
    private int StartUpgrade6Amount;
    
    private int ToyAmount;

	
	//Track score in a static.
	public static float _score;
	
	//Audio
	private AudioSource audio;
	public AudioClip HighScoreSFX;

	void OnEnable ()
	{
		// Removed again in OnDisable, so the static event does not keep calling into a disabled or
		// destroyed menu.
		FacadeListener.GetFreeGoldSuccessEvent += FreeCoins;
	}
	void OnDisable()
	{
		FacadeListener.GetFreeGoldSuccessEvent -= FreeCoins;
	}
	
	void Start ()
	{
		player = basePlayer.GetComponent<playerCollision>();
		playerMovement = basePlayer.GetComponent<playerMovement>();
		
		audio = basePlayer.GetComponent<AudioSource>();
		
        Upgrade5Amount = PlayerPrefs.GetInt("Upgrade5");
        	
        Upgrade6Amount = PlayerPrefs.GetInt("Upgrade6");
        StartUpgrade6Amount = Upgrade6Amount;
		
		upgrades = GetComponent<UpgradeMenu>();
	
		
		Facade.Instance.ShowAd(AD_MODE.BANNER, AD_POS.MIDDLE_BOTTOM);
	}

	void Update ()
	{
		coins.text = player.playerCoins.ToString("n0");
		float z = basePlayer.position.z * 10;
		score.text = z.ToString("n0");
		// Only the distance part is sent each frame; coins and toys are added to the score only in
		// EndGame.
		GooglePlayManager.Instance.GameScore = (int)z;
		GooglePlayManager.Instance.GameCoins = (int)player.playerCoins;
	}
	
	public void OnPause()
	{
		SetPanelState(gameScreen, false);
		SetPanelState(gameScore, false);
		SetPanelState(pauseScreen, true);
		// Freezes scaled time; OnResume and MenuConfirmed set it back to 1.
		Time.timeScale = 0;
		Facade.Instance.ShowAd(AD_MODE.INTERSTITIAL, AD_POS.GAME_PAUSE);
	}
	
	public void OnResume()
	{
		SetPanelState(gameScreen, true);
		SetPanelState(gameScore, true);
		SetPanelState(pauseScreen, false);
		Time.timeScale = 1;
	}
	
	public IEnumerator OnGameOver()
	{
		SetPanelState(gameScreen, false);
		SetPanelState(gameScore, false);
		
		// WaitForSeconds counts scaled time, so this delay does not finish while Time.timeScale is
		// 0.
		yield return new WaitForSeconds(1.5f);
		
       Upgrade6Amount = PlayerPrefs.GetInt("Upgrade6");
      
		Facade.Instance.ShowAd(AD_MODE.INTERSTITIAL, AD_POS.MIDDLE_MIDDLE);		
		
		// Remaining lives are the stored count minus lives used this run; for example 2 stored and
		// 1 used leaves 1, so the extra-life panel appears again.
		if (Upgrade6Amount - UsedUpgrade6Amount > 0)
		{
			SetPanelState(lifeScreen, true);
			SetPanelState(gameScore, true);
		}
		else
			EndGame();
		
		yield return null;
		
		Facade.Instance.HideAd(AD_MODE.BANNER);
	}
	
	public void EndGame()
	{
		//score is points from distance travelled plus coins collected.
		_score = basePlayer.position.z * 10 + player.playerCoins * 10 + ToyAmount * 1000;
		GooglePlayManager.Instance.SubmitScoreToLeaderboard((int)_score);
		// Only a strictly higher score counts; a missing HighScore key reads as 0.
		if (_score > PlayerPrefs.GetInt("HighScore"))
		{
			isHighScore = true;
		}
		
		
		float currentCoins = PlayerPrefs.GetFloat("Coins") + player.playerCoins;
		PlayerPrefs.SetFloat("Coins", currentCoins);
		
		// Saves what is left of power-up 5; for example 3 owned and 1 used stores 2.
		PlayerPrefs.SetInt("Upgrade5", Upgrade5Amount - UsedUpgrade5Amount);
        
        Upgrade6Amount = PlayerPrefs.GetInt("Upgrade6");
        PlayerPrefs.SetInt("Upgrade6", Upgrade6Amount - UsedUpgrade6Amount);

		if (isHighScore)
		{
			PlayerPrefs.SetInt("HighScore", (int)_score);
		}
		
		
		finalScore.text = _score.ToString("n0");
		finalCoins.text = player.playerCoins.ToString();
		totalCoins.text = currentCoins.ToString();
		toys.text = ToyAmount.ToString();
		hearts.text = Upgrade6Amount.ToString();
		
		SetPanelState(scoreScreen, true);
	}
	
	private IEnumerator ShowHighScore(int levelId)
	{
		SetPanelState(scoreScreen, false);
		SetPanelState(highScoreScreen, true);
		highScore.text = _score.ToString("n0");
		audio.PlayOneShot(HighScoreSFX);
		//Wait until the sfx is complete.
		yield return new WaitForSeconds(5);
		Application.LoadLevel(levelId);
		yield return null;
	}
	
	public void OnHome()
	{
		// Loads scene 1 at once unless EndGame flagged a new high score, in which case the
		// high-score screen plays first.
		if (!isHighScore)
		{
			Application.LoadLevel(1);
		}
		else
		{
			StartCoroutine(ShowHighScore(1));
		}
	}
	
	public void TryAgain()
	{
		// Same choice as OnHome, but the scene loaded is 3.
		if (!isHighScore)
		{
			Application.LoadLevel(3);
		}
		else
		{
			StartCoroutine(ShowHighScore(3));
		}
	}
	
	public void OnRateClicked()
	{
		Debug.Log("OnrateClicked");
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.AlvaNo.FamilyRun&hl=en");
	}
	
	public void OnVideoAdClicked()
	{
		Debug.Log("OnVideoAdClicked");
		Facade.Instance.ShowFreeCoin();
	}
	
	void FreeCoins(int awardedCoins)
	{
		// Adds the awarded coins to the saved total and refreshes the label; the run's own coin
		// count is left unchanged.
		float currentCoins = PlayerPrefs.GetFloat("Coins");
		currentCoins += awardedCoins;
		PlayerPrefs.SetFloat("Coins", currentCoins);
		totalCoins.text = currentCoins.ToString();
		Debug.Log("Coins added");
	}
	

	public void YesLife()
	{
		SetPanelState(lifeScreen, false);
		SetPanelState(gameScreen, true);
		// Counted here and subtracted from the stored heart count only when EndGame saves.
		UsedUpgrade6Amount++;
		StartCoroutine(ContinueGame(true));
		
	}
	
	IEnumerator ContinueGame(bool lifeUsed)
	{
		// Refills the heart display to its first entry before the player moves again.
		ResetLife();
		if (lifeUsed)
		{
			playerMovement.LifeUsed();
		}
		if (lifeUsed)
			playerMovement.ContinueGame();
		Time.timeScale = 1;
		yield return null;
	}
	
	
	public void NoLife()
	{
		
		SetPanelState(lifeScreen, false);
		SetPanelState(gameScore, false);
		EndGame();
	}
	
	//Returns true if heart amount can go lower.
	public bool LifeThresholdDown()
	{
		// Example: at level 0 it hides fill 0, shows fill 1 and returns true; at level 2 nothing
		// changes and it returns false.
		if (heartLevel == 2)
		{
			return false;
		}
		else
		{
			heartFills[heartLevel].gameObject.SetActive(false);
			heartFills[++heartLevel].gameObject.SetActive(true);
			return true;
		}
	}
	
	void ResetLife()
	{
		heartLevel = 0;
		heartFills[0].gameObject.SetActive(true);
		heartFills[1].gameObject.SetActive(false);
		heartFills[2].gameObject.SetActive(false);
	}

	void SetPanelState(UIPanel panel, bool active)
	{
		// Visibility comes only from alpha; the panel's GameObject stays active.
		if (active)
			panel.alpha = 1;
		else
			panel.alpha = 0;
	}
	
	public void OpenMenuConfirm()
	{
		SetPanelState(pauseScreen, false);
		SetPanelState(menuConfirm, true);
	}
	
	public void MenuConfirmed()
	{
		// Time.timeScale is global and survives a level load, so it is reset here after OnPause
		// set it to 0.
		Time.timeScale = 1;
		Application.LoadLevel(1);
	}
	
	public void MenuCancel()
	{
		SetPanelState(pauseScreen, true);
		SetPanelState(menuConfirm, false);
	}

	//Called by collectibles.
	public void AddToy()
	{
		ToyAmount++;
		// Mirrors the running toy total into the achievement counter.
		GooglePlayManager.Instance.toyCount = ToyAmount;
	}
	
	
	//Power-up activate functions:
    public void BabyCartActivate()
	{
        // A cart starts only while at least one unspent power-up 5 remains and no disk or cart is
        // active; for example 2 owned and 2 used does nothing.
        if (Upgrade5Amount - UsedUpgrade5Amount > 0 && !player.DiskOrCartActive())
        {
            player.BabyCart();
            UsedUpgrade5Amount++;
        }
	}
    
    public IEnumerator BabyCartFlash()
    {
        // Shows the flash object for 0.15 seconds of scaled time, then hides it.
        babyCartFlash.gameObject.SetActive(true);
        yield return new WaitForSeconds(.15f);
        babyCartFlash.gameObject.SetActive(false);
        yield return null;
    }
	
	//Upgrade functions
	
	public void OnUpgradesClicked()
	{
		SetPanelState(scoreScreen, false);
		// Reloads coins and levels from PlayerPrefs, so the shop shows the totals EndGame just
		// saved.
		upgrades.InitializeMenu();
		SetPanelState(upgradeScreen, true);
	}
	
	public void OnUpgradesClose()
	{
		SetPanelState(scoreScreen, true);
		SetPanelState(upgradeScreen, false);
		// Read back from PlayerPrefs because UpgradeMenu.Purchase writes the coin total there.
		totalCoins.text = PlayerPrefs.GetFloat("Coins").ToString();
	}
	
	public void Upgrade1()
	{
		// Upgrade1 to Upgrade6 forward their button's index to UpgradeMenu.Purchase.
		upgrades.Purchase(1);
	}
	public void Upgrade2()
	{
		upgrades.Purchase(2);
	}
	public void Upgrade3()
	{
		upgrades.Purchase(3);
	}
	public void Upgrade4()
	{
		upgrades.Purchase(4);
	}
	public void Upgrade5()
	{
		upgrades.Purchase(5);
	}
	public void Upgrade6()
	{
		upgrades.Purchase(6);
	}
	

}

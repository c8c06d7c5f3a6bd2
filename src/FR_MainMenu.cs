/*
 * Drives the main menu. Sub-menus open and close by setting panel alpha to 1 or 0, and basePanel's
 * BoxCollider is turned off while one is open and back on when it closes. currentState records the
 * open menu and is read only by checkBackButton. A character carousel shows one name sub-panel per
 * characterNum, slides the characters transform 2.5 units per arrow press, and shows either a Buy
 * or a Select button. Coins, purchased characters, the chosen character and the sound setting live
 * in PlayerPrefs. Start loads them and caches the collider and the UpgradeMenu, so it must run
 * before any button handler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Plugins.GoogleIAB.example;

public class FR_MainMenu : MonoBehaviour 
{
	public UIPanel characterSelection;
	public GameObject characterButtonsPanel;
	public UIPanel settingsPanel;
	public UIPanel upgradesPanel;
	public UIPanel buttonPanel_1, buttonPanel_2;
	public UIPanel quitConfirmationPanel;
	public UIPanel achievementPanel;
	public UIPanel notEnoughCoinsPanel;
	public UIPanel storePanel;
	public UIPanel creditsPanel;
    public UIPanel devPanel;
	public Transform characterNameTransform;
	public UIPanel[] characterNameSubPanels;
	public UIPanel leftArrow,rightArrow;
	public Transform characters;
	private UpgradeMenu upgrades;
	public Transform basePanel;
	private BoxCollider gameCollider;

    public UIToggle sound;
    /// <summary>
    /// Mirrors PlayerPrefs "SoundDisabled", where 1 means sound is off.
    /// </summary>
    private int soundValue;

	/// <summary>
	/// Index 0 has no unlock flag or price, so that character is always owned. Indices 1 to 6 map
	/// to Character1..6 and Character1Price..6Price.
	/// </summary>
	private int characterNum;
	/// <summary>
	/// While this is true, the arrow handlers and checkBackButton ignore input.
	/// </summary>
	private bool isInTransition;

	/// <summary>
	/// Each value is 1 once that character is bought and 0 otherwise. PlayerPrefs.GetInt returns 0
	/// for a missing key, so a new player starts with all six locked.
	/// </summary>
	private int Character1,Character2,Character3,Character4,Character5,Character6;

    public float Character1Price;
	public float Character2Price,Character3Price,Character4Price,Character5Price,Character6Price;

	public UILabel CharacterPrice;
	public UILabel TotalCoins;
	/// <summary>
	/// Only the purchase path writes this cache. FreeCoins changes only the stored value, which is
	/// why OnPlayerClicked reads it again.
	/// </summary>
	private float coins;

	public GameObject CharacterBuy;
	public GameObject CharacterSelect;

	public GameObject SR_Ad;
	

	public MAINMENU_STATES currentState;
	public enum MAINMENU_STATES
	{
		MAINMENU_BASE,
		SETTINGS,
		UPGRADES,
		ACHIEVEMENT,
		QUITCONFIRMATION,
		NOTENOUGHCOINS,
		STORE,
	}


    void Awake()
    {
        string key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    }



    /// <summary>
    /// The free-coin handler is attached only while the menu is enabled; OnDisable detaches it so
    /// the static event does not call into an inactive or destroyed menu.
    /// </summary>
    void OnEnable()
    {
        FacadeListener.GetFreeGoldSuccessEvent += FreeCoins;
    }


    void OnDisable()
    {
        FacadeListener.GetFreeGoldSuccessEvent -= FreeCoins;
    }

    /// <summary>
    /// Keys that are missing read as 0, so a first launch has 0 coins and sound enabled.
    /// </summary>
    void Start () 
	{
		Character1 = PlayerPrefs.GetInt("Character1");
		Character2 = PlayerPrefs.GetInt("Character2");
		Character3 = PlayerPrefs.GetInt("Character3");
		Character4 = PlayerPrefs.GetInt("Character4");
		Character5 = PlayerPrefs.GetInt("Character5");
		Character6 = PlayerPrefs.GetInt("Character6");

		coins = PlayerPrefs.GetFloat("Coins");
		gameCollider = basePanel.GetComponent<BoxCollider>();

        soundValue = PlayerPrefs.GetInt("SoundDisabled");

        // The toggle's true means sound on, the inverse of the stored flag.
        sound.value = PlayerPrefs.GetInt("SoundDisabled") == 1 ? false : true;

        upgrades = transform.GetComponent<UpgradeMenu>();
    }
	
	void Update()
	{
		checkBackButton();
	}

	public void fadePanelIn(UIPanel panel)
	{
		panel.alpha = 1.0f;
	}
	public void fadePanelOut(UIPanel panel)
	{
		panel.alpha = 0.0f;
	}

	/// <summary>
	/// Flips the stored flag between 0 and 1 without reading sound.value, so the flag and the
	/// toggle stay in step only if this runs exactly once per toggle change.
	/// </summary>
	public void SoundToggle()
	{
		if(soundValue == 0)
		{
			PlayerPrefs.SetInt("SoundDisabled",1);
		}
		else{
			PlayerPrefs.SetInt("SoundDisabled",0);
		}
		soundValue = PlayerPrefs.GetInt("SoundDisabled");
	}

	/// <summary>
	/// When the player is not authenticated, this starts sign-in instead of showing achievements.
	/// Either way the base collider stays off until a close handler turns it back on.
	/// </summary>
	public void OnAchievementClicked()
	{
		gameCollider.enabled = false;
		if(GooglePlayManager.Instance.IsAuthenticated())
		{
			GooglePlayManager.Instance.ShowAchievements();
		}
		else
		{
			GooglePlayManager.Instance.ActivateGooglePlayGames();
			GooglePlayManager.Instance.Authenticate();
		}
	}

	public void OnAchievementsClose()
	{
		gameCollider.enabled = true;
		fadePanelOut(achievementPanel);
		fadePanelIn(buttonPanel_1);
		fadePanelIn(buttonPanel_2);
		currentState = MAINMENU_STATES.MAINMENU_BASE;
	}

	public void OnFBClicked(){}


	public void OnSettingsClicked()
	{
		gameCollider.enabled = false;
		fadePanelIn(settingsPanel);
		fadePanelOut(buttonPanel_1);
		fadePanelOut(buttonPanel_2);
		currentState = MAINMENU_STATES.SETTINGS;
	}

	public void CreditsOpen()
	{
		fadePanelIn(creditsPanel);
		fadePanelOut(settingsPanel);
		fadePanelOut(buttonPanel_1);
		fadePanelOut(buttonPanel_2);

	}

	public void CreditsClose()
	{
		fadePanelOut(creditsPanel);
		fadePanelIn(settingsPanel);
		fadePanelOut(buttonPanel_1);
		fadePanelOut(buttonPanel_2);
	}

	/// <summary>
	/// Shows the leaderboard through GooglePlayManager, or starts sign-in if the player is not
	/// authenticated.
	/// </summary>
	public void OnTwitterClicked()
	{
		gameCollider.enabled = false;
		Debug.Log("twitter Clicked");
		if(GooglePlayManager.Instance.IsAuthenticated())
		{
			GooglePlayManager.Instance.ShowLeaderboard();
		}
		else
		{
			GooglePlayManager.Instance.ActivateGooglePlayGames();
			GooglePlayManager.Instance.Authenticate();
		}

	}
	
	public void OnPlayClicked()
	{
        Application.LoadLevel("Game");
	}

	/// <summary>
	/// Coins are read again here because FreeCoins may have added to the stored total since Start.
	/// </summary>
	public void OnPlayerClicked()
	{
		coins = PlayerPrefs.GetFloat("Coins");
		gameCollider.enabled = false;
		TotalCoins.text = coins.ToString();
		fadePanelIn (characterSelection);
		fadePanelOut (buttonPanel_1);
		fadePanelOut (buttonPanel_2);
		characterNameTransform.gameObject.SetActive (true);
		fadePanelIn(characterNameSubPanels[characterNum]);
		characters.gameObject.SetActive (true);
		UpdateArrows ();
		CheckCharacterUnlocked ();
	}

	public void OnPlayerHomeClicked()
	{
		gameCollider.enabled = true;
		fadePanelOut(characterSelection);
		fadePanelIn (buttonPanel_1);
		fadePanelIn (buttonPanel_2);
		fadePanelOut (leftArrow);
		fadePanelOut (rightArrow);
		characterNameTransform.gameObject.SetActive (false);
		characters.gameObject.SetActive (false);
	}


	/// <summary>
	/// The left arrow is hidden at index 0 and the right arrow at index 6, matching the cases in
	/// CheckCharacterUnlocked.
	/// </summary>
	public void UpdateArrows()
	{
		if (characterNum == 0) {
			fadePanelOut (leftArrow);
			fadePanelIn (rightArrow);
		} else if (characterNum == 6) {
			fadePanelIn (leftArrow);
			fadePanelOut (rightArrow);
		} else {
			fadePanelIn(leftArrow);
			fadePanelIn (rightArrow);
		}
	}

	/// <summary>
	/// Hides the current name, steps the index down, shows the new name, then starts a slide 2.5
	/// units to the right.
	/// </summary>
	public void OnLeftArrow()
	{
		if (isInTransition) 
		{
			return;
		}
		fadePanelOut (characterNameSubPanels [characterNum]);
		characterNum--;
		fadePanelIn (characterNameSubPanels [characterNum]);
		StartCoroutine(SlideCharacters(characters.position.x, characters.position.x + 2.5f, Time.time));
		UpdateArrows ();
		CheckCharacterUnlocked ();
	}

	public void OnRightArrow()
	{
		if (isInTransition) 
		{
			return;
		}
		fadePanelOut (characterNameSubPanels [characterNum]);
		characterNum++;
		fadePanelIn (characterNameSubPanels [characterNum]);
		StartCoroutine(SlideCharacters(characters.position.x, characters.position.x - 2.5f, Time.time));
		UpdateArrows ();
		CheckCharacterUnlocked ();
	}

	/// <summary>
	/// Both buttons are hidden first, and at most one is turned back on. An unbought character gets
	/// Buy with its price; "n0" formats 25000 as "25,000" under an English culture. A bought
	/// character that is not the saved "Character" gets Select; otherwise neither appears. A
	/// missing "Character" key reads as 0, so character 0 counts as chosen by default.
	/// </summary>
	private void CheckCharacterUnlocked()
	{
		CharacterSelect.SetActive (false);
		CharacterBuy.SetActive (false);

		switch (characterNum) 
		{
		case 0:
			if(PlayerPrefs.GetInt("Character") != characterNum)
			{
				CharacterSelect.SetActive(true);
			}
			else
			{
				CharacterSelect.SetActive(false);
			}
			break;
		case 1:
			if(Character1 == 0)
			{
				CharacterBuy.SetActive(true);
				CharacterPrice.text = Character1Price.ToString("n0");
			}
			else if(PlayerPrefs.GetInt("Character") != characterNum)
			{
				CharacterSelect.SetActive(true);
			}
			else
			{
				CharacterSelect.SetActive(false);
			}
			break;
		case 2:
			if(Character2 == 0)
			{
				CharacterBuy.SetActive(true);
				CharacterPrice.text = Character2Price.ToString("n0");
			}
			else if(PlayerPrefs.GetInt("Character") != characterNum)
			{
				CharacterSelect.SetActive(true);
			}
			else
			{
				CharacterSelect.SetActive(false);
			}
			break;
		case 3:
			if(Character3 == 0)
			{
				CharacterBuy.SetActive(true);
				CharacterPrice.text = Character3Price.ToString("n0");
			}
			else if(PlayerPrefs.GetInt("Character") != characterNum)
			{
				CharacterSelect.SetActive(true);
			}
			else
			{
				CharacterSelect.SetActive(false);
			}
			break;
		case 4:
			if(Character4 == 0)
			{
				CharacterBuy.SetActive(true);
				CharacterPrice.text = Character4Price.ToString("n0");
			}
			else if(PlayerPrefs.GetInt("Character") != characterNum)
			{
				CharacterSelect.SetActive(true);
			}
			else
			{
				CharacterSelect.SetActive(false);
			}
			break;
		case 5:
			if(Character5 == 0)
			{
				CharacterBuy.SetActive(true);
				CharacterPrice.text = Character5Price.ToString("n0");
			}
			else if(PlayerPrefs.GetInt("Character") != characterNum)
			{
				CharacterSelect.SetActive(true);
			}
			else
			{
				CharacterSelect.SetActive(false);
			}
			break;
		case 6:
			if(Character6 == 0)
			{
				CharacterBuy.SetActive(true);
				CharacterPrice.text = Character6Price.ToString("n0");
			}
			else if(PlayerPrefs.GetInt("Character") != characterNum)
			{
				CharacterSelect.SetActive(true);
			}
			else
			{
				CharacterSelect.SetActive(false);
			}
			break;

		}
	}

	/// <summary>
	/// Saves the shown index as the chosen character and hides Select, since the character is now
	/// current.
	/// </summary>
	public void CharacterSelectClicked()
	{
		PlayerPrefs.SetInt("Character",characterNum);
		CharacterSelect.SetActive(false);
	}

	/// <summary>
	/// With 30000 coins and a price of 25000, the purchase goes through, 5000 is stored, and Buy is
	/// swapped for Select. If the price is higher than the coins, the carousel is hidden and the
	/// not-enough-coins panel is shown. Index 0 has no case and changes nothing. The coin label is
	/// refreshed on both paths.
	/// </summary>
	public void CharacterBuyClicked()
	{
		int notEnoughCoins = 0;
		switch(characterNum)
		{
		case 1:
			if(Character1Price <= coins)
			{
				CharacterBuy.SetActive(false);
				CharacterSelect.SetActive(true);
				coins -= Character1Price;
				PlayerPrefs.SetFloat("Coins",coins);
				Character1 = 1;
				PlayerPrefs.SetInt("Character1",1);
			}
			else
			{
				notEnoughCoins = 1;
			}
			break;
		case 2:
			if(Character2Price <= coins)
			{
				CharacterBuy.SetActive(false);
				CharacterSelect.SetActive(true);
				coins -= Character2Price;
				PlayerPrefs.SetFloat("Coins",coins);
				Character2 = 1;
				PlayerPrefs.SetInt("Character2",1);
			}
			else
			{
				notEnoughCoins = 1;
			}
			break;
		case 3:
			if(Character3Price <= coins)
			{
				CharacterBuy.SetActive(false);
				CharacterSelect.SetActive(true);
				coins -= Character3Price;
				PlayerPrefs.SetFloat("Coins",coins);
				Character3 = 1;
				PlayerPrefs.SetInt("Character3",1);
			}
			else
			{
				notEnoughCoins = 1;
			}
			break;
		case 4:
			if(Character4Price <= coins)
			{
				CharacterBuy.SetActive(false);
				CharacterSelect.SetActive(true);
				coins -= Character4Price;
				PlayerPrefs.SetFloat("Coins",coins);
				Character4 = 1;
				PlayerPrefs.SetInt("Character4",1);
			}
			else
			{
				notEnoughCoins = 1;
			}
			break;
		case 5:
			if(Character5Price <= coins)
			{
				CharacterBuy.SetActive(false);
				CharacterSelect.SetActive(true);
				coins -= Character5Price;
				PlayerPrefs.SetFloat("Coins",coins);
				Character5 = 1;
				PlayerPrefs.SetInt("Character5",1);
			}
			else
			{
				notEnoughCoins = 1;
			}
			break;
		case 6:
			if(Character6Price <= coins)
			{
				CharacterBuy.SetActive(false);
				CharacterSelect.SetActive(true);
				coins -= Character6Price;
				PlayerPrefs.SetFloat("Coins",coins);
				Character6 = 1;
				PlayerPrefs.SetInt("Character6",1);
			}
			else
			{
				notEnoughCoins = 1;
			}
			break;
		}
		TotalCoins.text = coins.ToString();

		if (notEnoughCoins == 1) 
		{
			fadePanelIn(notEnoughCoinsPanel);
			fadePanelOut(leftArrow);
			fadePanelOut(rightArrow);
			characterNameTransform.gameObject.SetActive(false);
			characterButtonsPanel.SetActive(false);
			characters.gameObject.SetActive(false);
			CharacterBuy.SetActive(false);

		}
	}

	/// <summary>
	/// CharacterBuy is shown again without a check, because this panel opens only after a failed
	/// buy on a locked character.
	/// </summary>
	public void NotEnoughCoinsClose()
	{
		fadePanelOut(notEnoughCoinsPanel);
		UpdateArrows();
		characterNameTransform.gameObject.SetActive(true);
		characterButtonsPanel.SetActive(true);
		characters.gameObject.SetActive(true);
		CharacterBuy.SetActive(true);
	}

	/// <summary>
	/// Leads from the not-enough-coins panel to the store. currentState is left unchanged here.
	/// </summary>
	public void OnCoinsBuyClicked()
	{

		fadePanelOut(notEnoughCoinsPanel);
		characterButtonsPanel.SetActive(true);
		fadePanelOut(characterSelection);
		fadePanelIn(storePanel);

	}

	public void OnSR_CloseClicked()
	{
		SR_Ad.SetActive(false);
	}

	public void OnSpaceRemnatClicked()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.AlvaNo.RockingRunners&hl=en");
	}

	public void OnRateClicked()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.AlvaNo.FamilyRun&hl=en");
	}

	public void OnShopClicked()
	{
		gameCollider.enabled = false;
		fadePanelOut(buttonPanel_1);
		fadePanelOut(buttonPanel_2);
		fadePanelIn(storePanel);
		currentState = MAINMENU_STATES.STORE;
	}

	public void OnShopClose()
	{
		gameCollider.enabled = true;
		fadePanelIn(buttonPanel_1);
		fadePanelIn(buttonPanel_2);
		fadePanelOut(storePanel);
		currentState = MAINMENU_STATES.MAINMENU_BASE;
	}

	public void OnSettingsCloseClicked()
	{
		gameCollider.enabled = true;
		fadePanelOut(settingsPanel);
		fadePanelIn(buttonPanel_1);
		fadePanelIn(buttonPanel_2);
		currentState = MAINMENU_STATES.MAINMENU_BASE;
	}

	/// <summary>
	/// The Lerp factor is (Time.time - time) * 4, clamped to 0..1, so a slide takes 0.25 seconds.
	/// For example, from 0 to -2.5 at 0.125 seconds the factor is 0.5 and x is -1.25. Lerp returns
	/// exactly `to` once the factor reaches 1, which ends the loop.
	/// </summary>
	public IEnumerator SlideCharacters(float from,float to,float time)
	{
		while(characters.position != new Vector3(to,characters.position.y,characters.position.z))
		{
			isInTransition = true;
			characters.position = new Vector3(Mathf.Lerp(from,to,(Time.time -time) *4.0f),characters.position.y,characters.position.z);
			yield return null;
			isInTransition = false;
		}
	}
	
	/// <summary>
	/// Calls OnQuitYesClicked directly, so quitConfirmationPanel is never shown on this path.
	/// </summary>
	public void showQuitConfirmation()
	{
        OnQuitYesClicked();
	}

	public void OnQuitYesClicked()
	{
        UnityEngine.Debug.Log("QuiT Called");
        Facade.Instance.OnQuit();
    }

	public void OnQuitNoClicked()
	{
		gameCollider.enabled = true;
		fadePanelOut(quitConfirmationPanel);
		currentState = MAINMENU_STATES.MAINMENU_BASE;

	}

	/// <summary>
	/// Loads the scene by build index 3, while OnPlayClicked loads the scene by the name "Game".
	/// </summary>
	public void StartGame()
	{
        Application.LoadLevel(3);
	}
	public void OnUpgradesClicked()
	{
		fadePanelOut(buttonPanel_1);
		fadePanelOut(buttonPanel_2);
		fadePanelOut(characterSelection);
		fadePanelOut(leftArrow);
		fadePanelOut(rightArrow);
		characterNameTransform.gameObject.SetActive(false);
		upgrades.InitializeMenu();
		fadePanelIn(upgradesPanel);
		characters.gameObject.SetActive(false);
		currentState = MAINMENU_STATES.UPGRADES;
	}
	public void OnUpgradesClose()
	{
		fadePanelOut(upgradesPanel);
		fadePanelIn(characterSelection);
		fadePanelIn(buttonPanel_1);
		fadePanelIn(buttonPanel_2);
		characterNameTransform.gameObject.SetActive(true);
		fadePanelIn(characterNameSubPanels[characterNum]);
		UpdateArrows();
		characters.gameObject.SetActive(true);
		currentState = MAINMENU_STATES.MAINMENU_BASE;
	}

	/// <summary>
	/// Upgrade1 to Upgrade6 pass slot numbers 1 to 6 to UpgradeMenu.Purchase, giving each button a
	/// parameterless method to bind to.
	/// </summary>
	public void Upgrade1()
	{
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

	/// <summary>
	/// Each coin-pack button stores its product ID on GoogleIABEventListener.productID, then calls
	/// purchaseProduct and consumeProduct with that same ID.
	/// </summary>
	public void OnCoinStag1Clicked()
	{
		GoogleIABEventListener.productID = "fr_cp.100000";
		GoogleIAB.purchaseProduct("fr_cp.100000");
		GoogleIAB.consumeProduct("fr_cp.100000");
	}

	public void OnCoinStag2Clicked()
	{
		GoogleIABEventListener.productID = "fr_cp.200000";
		GoogleIAB.purchaseProduct("fr_cp.200000");
		GoogleIAB.consumeProduct("fr_cp.200000");
	}

	public void OnCoinStag3Clicked()
	{
		GoogleIABEventListener.productID = "fr_cp.400000";
		GoogleIAB.purchaseProduct("fr_cp.400000");
		GoogleIAB.consumeProduct("fr_cp.400000");
	}

	public void OnCoinStag4Clicked()
	{
		GoogleIABEventListener.productID = "fr_cp.800000";
		GoogleIAB.purchaseProduct("fr_cp.800000");
		GoogleIAB.consumeProduct("fr_cp.800000");
	}

	public void OnCoinStag5Clicked()
	{
		GoogleIABEventListener.productID = "fr_cp.1200000";
		GoogleIAB.purchaseProduct("fr_cp.1200000");
		GoogleIAB.consumeProduct("fr_cp.1200000");
	}


	/// <summary>
	/// Acts only when Escape is held, no slide is running, and Escape or Home went down this frame.
	/// Only the base state responds; in every other state back does nothing.
	/// </summary>
	public void checkBackButton ()
	{
		if (UnityEngine.Input.GetKey (KeyCode.Escape) && !isInTransition) 
		{
			
			if (UnityEngine.Input.GetKeyDown (KeyCode.Escape) || UnityEngine.Input.GetKeyDown (KeyCode.Home)) 
			{
				switch (currentState)
				{
				case MAINMENU_STATES.MAINMENU_BASE:
					showQuitConfirmation ();
					break;
				}
			}
		}
		
	}

	/// <summary>
	/// Requests Facade's free-coin offer. Any reward arrives later through FreeCoins.
	/// </summary>
	public void OnVideoAdClicked()
	{
		Debug.Log("OnVideoAdClicked in Main Menu");
		Facade.Instance.ShowFreeCoin();

	}

	/// <summary>
	/// The local coins hides the field of the same name, so only PlayerPrefs changes: a stored 1000
	/// plus a reward of 500 becomes 1500. The field and the TotalCoins label catch up when
	/// OnPlayerClicked reads the stored value again.
	/// </summary>
	private void FreeCoins(int awardedCoins)
    {
		float coins = PlayerPrefs.GetFloat("Coins");
		coins += awardedCoins;
		PlayerPrefs.SetFloat("Coins",coins);
		Debug.Log("Coins added");
 	}


}

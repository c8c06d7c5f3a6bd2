/*
 * Runs the upgrade shop, where coins buy four levelled upgrades and two stackable power-ups.
 * InitializeMenu loads the coin total and every level and count from PlayerPrefs, then draws
 * notches, counts and prices. It must run before Purchase, which works on those cached values. A
 * levelled upgrade stops at level 5 and costs basePrice times 2 to the power of its current level,
 * while power-ups have fixed prices. Each successful purchase writes every value back to
 * PlayerPrefs.
 */
using UnityEngine;

public class UpgradeMenu : MonoBehaviour
{
	//Coins
	private float coins;
	public UILabel totalCoins;
	
	
	//UI notches.
	public Transform[] Upgrade1Notch;
	public Transform[] Upgrade2Notch;
	public Transform[] Upgrade3Notch;
	public Transform[] Upgrade4Notch;
	
	//Price Labels
	public UILabel Upgrade1Price;
	public UILabel Upgrade2Price;
	public UILabel Upgrade3Price;
	public UILabel Upgrade4Price;
	public UILabel Upgrade5Price;
	public UILabel Upgrade6Price;
	
	//Power up labels.
	public UILabel Upgrade5Label;
	public UILabel Upgrade6Label;
	
	//ID of Levels.
	private int Upgrade1Level;
	private int Upgrade2Level;
	private int Upgrade3Level;
	private int Upgrade4Level;
	
	//power-up counters.
	private int Upgrade5Amount;
	private int Upgrade6Amount;
	
	//Base price of upgrades. Each Upgrade level costs double.
	public int basePrice = 800;
	
	//Cost of a each power up.
	public int babyCartPrice = 100;
	public int heartPrice = 5000;
	
		
	
	public void InitializeMenu()
	{
		// Missing keys read as 0, so a new player starts with no coins and every upgrade at level
		// 0.
		coins = PlayerPrefs.GetFloat("Coins");
		totalCoins.text = coins.ToString();
		
		Upgrade1Level = PlayerPrefs.GetInt("Upgrade1");
		Upgrade2Level = PlayerPrefs.GetInt("Upgrade2");
		Upgrade3Level = PlayerPrefs.GetInt("Upgrade3");
		Upgrade4Level = PlayerPrefs.GetInt("Upgrade4");
		Upgrade5Amount = PlayerPrefs.GetInt("Upgrade5");
		Upgrade6Amount = PlayerPrefs.GetInt("Upgrade6");
		
		SetNotches(Upgrade1Level, Upgrade1Notch);
		SetNotches(Upgrade2Level, Upgrade2Notch);
		SetNotches(Upgrade3Level, Upgrade3Notch);
		SetNotches(Upgrade4Level, Upgrade4Notch);
		
		Upgrade5Label.text = Upgrade5Amount.ToString();
		Upgrade6Label.text = Upgrade6Amount.ToString();
		
		SetPrice(Upgrade1Level, Upgrade1Price);
		SetPrice(Upgrade2Level, Upgrade2Price);
		SetPrice(Upgrade3Level, Upgrade3Price);
		SetPrice(Upgrade4Level, Upgrade4Price);
		Upgrade5Price.text = (babyCartPrice).ToString();
		Upgrade6Price.text = (heartPrice).ToString();
	}
    
	void SetNotches(int level, Transform[] notches)
	{
	    // Turns on notches 0 to level minus 1 and never turns any off; each array needs at least 5
	    // entries for a maxed upgrade.
	    for (int i = 0; i < level; i++)
		{
			notches[i].gameObject.SetActive(true);
		}
	}
	
	void SetPrice(int level, UILabel price)
	{
		// Example with basePrice 800: level 0 shows 800, level 3 shows 6400 and level 5 shows
		// Maxed.
		if (level != 5)
			price.text = (basePrice * Mathf.Pow(2, level)).ToString();
		else
			price.text = "Maxed";
	}

	public void Purchase(int index)
	{
		// Indexes 1 to 4 share the levelled path; an index of 0 or less falls in here and matches
		// nothing, and one above 6 matches no branch, so nothing is bought.
		if (index <= 4)
		{
			if (index == 1 && ProcessUpgradePurchase(Upgrade1Level))
			{
				coins -= basePrice * Mathf.Pow(2, Upgrade1Level);
				// The notch at the current level lights before the level rises; buying at level 2
				// lights the third notch and moves the level to 3.
				Upgrade1Notch[Upgrade1Level].gameObject.SetActive(true);
				Upgrade1Level++;
				totalCoins.text = coins.ToString();
				SetPrice(Upgrade1Level, Upgrade1Price);
				
				UpdatePlayerPrefs();
			}
			else if (index == 2 && ProcessUpgradePurchase(Upgrade2Level))
			{
				coins -= basePrice * Mathf.Pow(2, Upgrade2Level);
				Upgrade2Notch[Upgrade2Level].gameObject.SetActive(true);
				Upgrade2Level++;
				totalCoins.text = coins.ToString();
				SetPrice(Upgrade2Level, Upgrade2Price);
				
				UpdatePlayerPrefs();
			}
			else if (index == 3 && ProcessUpgradePurchase(Upgrade3Level))
			{
				coins -= basePrice * Mathf.Pow(2, Upgrade3Level);
				Upgrade3Notch[Upgrade3Level].gameObject.SetActive(true);
				Upgrade3Level++;
				totalCoins.text = coins.ToString();
				SetPrice(Upgrade3Level, Upgrade3Price);
				
				UpdatePlayerPrefs();
			}
			else if (index == 4 && ProcessUpgradePurchase(Upgrade4Level))
			{
				coins -= basePrice * Mathf.Pow(2, Upgrade4Level);
				Upgrade4Notch[Upgrade4Level].gameObject.SetActive(true);
				Upgrade4Level++;
				totalCoins.text = coins.ToString();
				SetPrice(Upgrade4Level, Upgrade4Price);
				
				UpdatePlayerPrefs();
			}
		}
		else if (index == 5)
		{
		    // Power-ups have no cap; only the coin total limits them.
		    if (coins >= babyCartPrice)
			{
				coins -= babyCartPrice;
				Upgrade5Amount++;
                GooglePlayManager.Instance.buyBabyCartCount = Upgrade5Amount;
				totalCoins.text = coins.ToString();
				Upgrade5Label.text = Upgrade5Amount.ToString();
				
				UpdatePlayerPrefs();
			}
		}
		else if (index == 6 && coins >= heartPrice)
		{
			// Hearts follow the same path as carts, with heartPrice and the Upgrade6 count.
			coins -= heartPrice;
			Upgrade6Amount++;
            GooglePlayManager.Instance.buyHeartCount = Upgrade6Amount;
			totalCoins.text = coins.ToString();
			Upgrade6Label.text = Upgrade6Amount.ToString();
			
			UpdatePlayerPrefs();
		}
	}
	
	void UpdatePlayerPrefs()
	{
		// Writes every value, not just the changed one, so PlayerPrefs always matches this menu's
		// cached state.
		PlayerPrefs.SetFloat("Coins", coins);
		PlayerPrefs.SetInt("Upgrade1", Upgrade1Level);
		PlayerPrefs.SetInt("Upgrade2", Upgrade2Level);
		PlayerPrefs.SetInt("Upgrade3", Upgrade3Level);
		PlayerPrefs.SetInt("Upgrade4", Upgrade4Level);
		PlayerPrefs.SetInt("Upgrade5", Upgrade5Amount);
		PlayerPrefs.SetInt("Upgrade6", Upgrade6Amount);
	}
	
	//Check if upgrade is possible.
	bool ProcessUpgradePurchase(int level)
	{
		// Level 5 is the cap; otherwise the purchase is allowed when coins cover the doubled
		// price, for example 3200 coins buys level 2 (800 x 4) exactly.
		if (level == 5)
			return false;
			
		if (coins >= basePrice * Mathf.Pow(2, level))
			return true;
		else
			return false;
	}
}

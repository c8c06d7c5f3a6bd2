/*
 * Handles what the runner touches. A coin adds one to playerCoins, plays sfx[0] and shows a flash
 * that OnGUI draws at the coin's screen point for 0.07 s. A power-up updates stats and hands this
 * component to the pickup's OnCollision. Upgrade levels are read from PlayerPrefs once in Start.
 * nextTimeBonus is shared: Clock adds to it, and the next Vacuum, BabyCart or FlyingDisk adds it
 * to its duration and resets it to zero.
 */
using UnityEngine;

public class playerCollision : MonoBehaviour {

	public AudioClip[] sfx;
	public Texture2D coinFlash;
	public GameObject PiggyBankGui;
	public UILabel PiggyBankCount;
	public GameObject ToyScore;

	bool showFlash;
	Vector3 screenPoint;
	AudioSource audio;
	public float playerCoins;
	float nextTimeBonus;
	private playerMovement player;
	private GameMenu game;

	public Transform[] vacuum;

	int character;
	int Upgrade1Level;
	int Upgrade2Level;
	int Upgrade3Level;
	int Upgrade4Level;
	int Upgrade6Amount;


	void Start () 
	{
		audio = this.transform.GetComponent<AudioSource>();
		player = transform.GetComponent<playerMovement>();
		game = GameObject.FindGameObjectWithTag("GUI").GetComponent<GameMenu>();

		//Get Powerup Levels
		character = PlayerPrefs.GetInt("Character");
		Upgrade1Level = PlayerPrefs.GetInt("Upgrade1");
		Upgrade2Level = PlayerPrefs.GetInt("Upgrade2");
		Upgrade3Level = PlayerPrefs.GetInt("Upgrade3");
		Upgrade4Level = PlayerPrefs.GetInt("Upgrade4");
		Upgrade6Amount = PlayerPrefs.GetInt("Upgrade6");
	}

	void OnGUI()
	{
		// GUI y runs top-down while screen points run bottom-up, so y is flipped. Subtracting 64
		// centres the 128-pixel texture on the coin.
		if(showFlash) GUI.DrawTexture(new Rect(screenPoint.x-64, Screen.height - screenPoint.y-64, 128, 128), coinFlash);
	}

	private void RemoveFlash()
	{
		showFlash = false;
	}

	void OnTriggerEnter (Collider other)
	{
		if(other.CompareTag("Coin"))
		{
			playerCoins += 1f;
			Destroy(other.gameObject);
			// Destroy takes effect at the end of the frame, so the coin's position is still
			// readable here.
			screenPoint = Camera.main.WorldToScreenPoint(other.transform.position);
			showFlash = true;
			Invoke("RemoveFlash", 0.07f);

			audio.clip = sfx[0];
			audio.Play();
		}
		else if(other.CompareTag("PowerUp"))
		{
			//Update Stats
			if (other.gameObject.name.Contains("Flying")) {
				GooglePlayManager.Instance.flyingDiskCount++;	
			} else if (other.gameObject.name.Contains("Baby")) {
				GooglePlayManager.Instance.babyCartCollectedCount++;
			}
			GooglePlayManager.Instance.isUsingPowerUp = true;

			other.gameObject.GetComponent<powerUp>().OnCollision(this);
			Destroy(other.gameObject);
		}
	}

	public void Vacuum()
	{
		// vacuum needs one entry for each character index stored in PlayerPrefs.
		vacuum[character].gameObject.SetActive(true);
		// For example, Upgrade1 level 2 with a pending clock bonus of 6 gives 2*3+5+6 = 17
		// seconds.
		Invoke("RemoveVacuum", Upgrade1Level*3 + 5 + nextTimeBonus);
		nextTimeBonus = 0;

		PlaySound(4);
	}

	private void RemoveVacuum()
	{
		vacuum[character].gameObject.SetActive(false);

	}

	public void Life()
	{
		// Changes only the stored count. The Upgrade6Amount cached in Start keeps its old value.
		PlayerPrefs.SetInt("Upgrade6", (PlayerPrefs.GetInt("Upgrade6") + 1));
		PlaySound(4);
	}

	public void BabyCart()
	{
		player.BabyCart(12 + nextTimeBonus);
		nextTimeBonus = 0;
		PlaySound(4);
	}
	
	public void Clock()
	{
		// Bonuses from several clocks add up. For example, Upgrade2 level 1 adds 6 seconds each
		// time.
		nextTimeBonus += ((Upgrade2Level*3) + 3);
		PlaySound(4);
	}	

	public void PiggyBank()
	{
		// Level 0 gives 100, level 3 gives 600, and level 5 or above is capped at 1000.
		int amount = Mathf.Clamp(Upgrade3Level * 200, 100, 1000);
		playerCoins += amount;
		PlaySound(3);

		PiggyBankGui.SetActive(true);
		PiggyBankCount.text = "+" + amount;
		Invoke("RemovePiggyFromScreen", 1.5f);
	}

	void RemovePiggyFromScreen()
	{
		PiggyBankGui.SetActive(false);
	}
		
	public void FlyingDisk()
	{
		// Upgrade4 level 1 gives 11 seconds before any bonus.
		player.FlyingDisk(Upgrade4Level*3 + 8 + nextTimeBonus);
		nextTimeBonus = 0;
		PlaySound(4);

	}

	public void Toy()
	{
		game.AddToy();
		PlaySound(4);

		ToyScore.SetActive(true);
		Invoke("RemoveToyFromScreen", 1.5f);
	}

	void RemoveToyFromScreen()
	{
		ToyScore.SetActive(false);
	}

	public void PlaySound(int index)
	{
		audio.PlayOneShot(sfx[index]);
	}

	/// <summary>
	/// True while either the flying disk or the cart is active on playerMovement.
	/// </summary>
	public bool DiskOrCartActive()
	{
		return player.flyingDisk || player.babyCart;
	}




}

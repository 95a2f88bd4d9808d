using UnityEngine;
using UnityEngine.UI;

public class MarketScript : MonoBehaviour {

	//Declare variables
	public Texture2D MouseCursor;
	/// <summary>
	/// Each shadow text mirrors its main text and must be given the same string.
	/// </summary>
	public Text 
	CurrentMoneyTxt, 
	CurrentWeedStockTxt, 
	CurrentWeedStockShadowTxt, 
	CurrentMarketPriceTxt, 
	CurrentMarketPriceShadowTxt;
	public static int MarketPrice;
	public static long LastMoneyEarned;
	public static long LastWeedEarned;
	public GameObject UpgradesUI;
	public long LampUpgradeCost = 20000;
	public long SoilAndFertilizerUpgradeCost = 40000;
	public static bool LampsUpgraded = false;
	public static bool SoilAndFertilizerUpgraded = false;
	/// <summary>
	/// Starts true so a reader of this flag sees a change on the first frame.
	/// </summary>
	public static bool LampsChanged = true;
	public AudioClip ClickSound;

	//Called at the beginning
	void Start () {

		UpgradesUI.SetActive (false);
		Cursor.SetCursor (MouseCursor, new Vector2 (30f, 0f), CursorMode.Auto);
		// The integer Random.Range excludes the upper bound, so the price is 7 to 19 per gram,
		// fixed for the scene.
		MarketPrice = Random.Range (7, 20);
	}
	
	//Called when frames come
	void Update () {

		// Any left click anywhere plays the click, not only clicks on market buttons.
		if (Input.GetMouseButtonDown (0))
			PlayClickSound ();
	}

	//Called at a fixed time
	void FixedUpdate () {

		CurrentMoneyTxt.text = PlayerScript.CurrentCash + "$";
		CurrentMarketPriceTxt.text = "Current Price: " + MarketPrice.ToString () + "$/g";
		CurrentMarketPriceShadowTxt.text = "Current Price: " + MarketPrice.ToString () + "$/g";
		CurrentWeedStockTxt.text = "In Stock: " + PlayerScript.CurrentWeed + "g";
		CurrentWeedStockShadowTxt.text = "In Stock: " + PlayerScript.CurrentWeed + "g";
	}

	//Sell the specified amount of weed in market
	public void SellWeed(long Amount) {

		// For example, 50 g at 12 $/g gives 600. PlayerScript reacts to a positive value by
		// closing the laptop and showing the gain. No more than the stock can be sold.
		if (Amount > PlayerScript.CurrentWeed)
			return;
		LastMoneyEarned = Amount * MarketPrice;
		PlayerScript.CurrentCash += LastMoneyEarned;
		PlayerScript.CurrentWeed -= Amount; 
	}

	//Sell all weed in market
	public void SellAllWeed() {

		// Selling zero grams yields zero earnings, so no popup or laptop close follows.
		SellWeed (PlayerScript.CurrentWeed);
		PlayerScript.HarvestCount = 0;
	}

	//Open Upgrades
	public void OpenUpgrades() {
	
		UpgradesUI.SetActive (true);
	}

	//Close Upgrades
	public void ExitUpgrades() {

		UpgradesUI.SetActive (false);
	}

	//Upgrade The Lamps
	public void UpgradeLights() {
		
		if (!LampsUpgraded && PlayerScript.CurrentCash >= LampUpgradeCost) {
			LampsUpgraded = true;
			LampsChanged = true;
			PlayerScript.CurrentCash -= LampUpgradeCost;
		}
	}

	//Upgrade Soil and Fertilizer
	public void UpgradeSoilAndFertilizer() {
		
		if (!SoilAndFertilizerUpgraded && PlayerScript.CurrentCash >= SoilAndFertilizerUpgradeCost) {
			SoilAndFertilizerUpgraded = true;
			PlayerScript.CurrentCash -= SoilAndFertilizerUpgradeCost;
		}
	}

	//Let the click sound be heard
	public void PlayClickSound() {
		
		GetComponent<AudioSource> ().PlayOneShot (ClickSound);
	}
}

/*
 * Drives the first-person player: planting and harvesting at four fixed spots, opening the laptop
 * market, and the HUD for weed and cash. Stock, cash, harvest count and the tutorial flag live in
 * static fields, so GameSaver and MarketScript read and change them directly. Harvests and sales
 * pass their amounts through MarketScript.LastWeedEarned and LastMoneyEarned, and Update shows
 * each positive value as a fading "+" text before setting it back to 0. Start needs a GameSaver on
 * this GameObject, and Escape handling needs a PauseMenu on it too.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public class PlayerScript : MonoBehaviour {

	//Declare variables;
	public static bool TutorialShown = false;
	/// <summary>
	/// Static, so the value survives scene reloads and the zero initializer applies only once;
	/// LoadStats overwrites it when a save file exists.
	/// </summary>
	public static long CurrentWeed = 0;
	public static long CurrentCash = 0;
	public Text 
	curWeedTxt, 
	curWeedShadowTxt, 
	curCashTxt, 
	curCashShadowTxt;
	public GameObject WeedObject1, WeedObject2, WeedObject3, WeedObject4;
	/// <summary>
	/// Each flag pairs with the WeedObject of the same number: a spot can be planted only while its
	/// flag is true, and a harvest at the matching GrowingWeed tag sets it back to true.
	/// </summary>
	bool isWeedPlace1Empty, isWeedPlace2Empty, isWeedPlace3Empty, isWeedPlace4Empty;
	private FirstPersonController FPSController;

	//Audio
	public AudioClip WeedPlantAudio;
	public AudioClip GrowthFinishAudio;
	public AudioClip PickupSound;
	/// <summary>
	/// Seconds counted since a harvest asked for the delayed pickup sound; pickupSoundPlayed is
	/// false while a sound is pending.
	/// </summary>
	private float waitForPickupSound;
	private bool pickupSoundPlayed;
	//Texts
	public Text LastCashTxt;
	/// <summary>
	/// Fade state for LastCashTxt: lastCashFadeOut marks a running fade, lastCashFadeTime is the
	/// hold time so far, and curAlphaCashFade is the alpha written each frame.
	/// </summary>
	private bool lastCashFadeOut;
	private float lastCashFadeTime;
	private float curAlphaCashFade;
	public Text LastWeedTxt;
	private bool lastWeedFadeOut;
	private float lastWeedFadeTime;
	private float curAlphaWeedFade;
	public GameObject MarketUI;
	/// <summary>
	/// PauseMenu reads this so that Escape closes the market instead of toggling the pause menu.
	/// </summary>
	public static bool IsMarketOpen;
	public static int HarvestCount;
	/// <summary>
	/// Filled by Physics.Raycast on each E press and read only within that same press.
	/// </summary>
	private RaycastHit hit;

	//Called at the beginning
	void Start () {

		WeedObject1.SetActive (false);
		WeedObject2.SetActive (false);
		WeedObject3.SetActive (false);
		WeedObject4.SetActive (false);
		isWeedPlace1Empty = true;
		isWeedPlace2Empty = true;
		isWeedPlace3Empty = true;
		isWeedPlace4Empty = true;
		waitForPickupSound = 0f;
		pickupSoundPlayed = true;
		curAlphaCashFade = 1f;
		lastCashFadeTime = 0f;
		lastCashFadeOut = false;
		// Both gain texts start fully transparent and only become visible once Update starts a
		// fade.
		LastCashTxt.color = new Color (LastCashTxt.color.r, LastCashTxt.color.g, LastCashTxt.color.b, 0);
		curAlphaWeedFade = 1f;
		lastWeedFadeTime = 0f;
		lastWeedFadeOut = false;
		LastWeedTxt.color = new Color (LastWeedTxt.color.r, LastWeedTxt.color.g, LastWeedTxt.color.b, 0);
		MarketUI.SetActive (false);
		IsMarketOpen = false;
		Cursor.visible = false;
		FPSController = GetComponent<FirstPersonController> ();
		// This overwrites the static stock, cash, harvest, upgrade and tutorial fields; if there
		// is no save, or it cannot be parsed, they keep their current values.
		GetComponent<GameSaver> ().LoadStats ();
	}
	
	//Called when frames come
	void Update () {

		//Zoom in
		if (Input.GetKeyDown (KeyCode.LeftAlt))
			GetComponentInChildren<Camera> ().fieldOfView = 30f;
		else if(Input.GetKeyUp(KeyCode.LeftAlt))
			GetComponentInChildren<Camera> ().fieldOfView = 60f;

		//Interact with objects
		if (Input.GetKeyDown (KeyCode.E)) {
			// The ray starts at the main camera and points where it looks, and every tag check
			// below is made against the first object it hits.
			if (Physics.Raycast (Camera.main.transform.position, Camera.main.transform.forward * 4f, out hit)) {
				Debug.DrawRay (Camera.main.transform.position, Camera.main.transform.forward * 4f, Color.red);
				Debug.Log (hit.collider.gameObject.tag);
				//Plant Weed
				if (hit.collider.gameObject.tag == "WeedPlace") {
					// Planting only shows the prepared WeedObject for that spot, so a second E on
					// an occupied spot does nothing.
					if (isWeedPlace1Empty) {
						WeedObject1.SetActive (true);
						isWeedPlace1Empty = false;
						GetComponent<AudioSource> ().PlayOneShot (WeedPlantAudio);
					}
				}
				if (hit.collider.gameObject.tag == "WeedPlace2") {
					if (isWeedPlace2Empty) {
						WeedObject2.SetActive (true);
						isWeedPlace2Empty = false;
						GetComponent<AudioSource> ().PlayOneShot (WeedPlantAudio);
					}
				}
				if (hit.collider.gameObject.tag == "WeedPlace3") {
					if (isWeedPlace3Empty) {
						WeedObject3.SetActive (true);
						isWeedPlace3Empty = false;
						GetComponent<AudioSource> ().PlayOneShot (WeedPlantAudio);
					}
				}
				if (hit.collider.gameObject.tag == "WeedPlace4") {
					if (isWeedPlace4Empty) {
						WeedObject4.SetActive (true);
						isWeedPlace4Empty = false;
						GetComponent<AudioSource> ().PlayOneShot (WeedPlantAudio);
					}
				}

				//Harvest Weed
				if (hit.collider.gameObject.tag == "GrowingWeed") {
					// A GrowingWeed object must carry a WeedGrow component, and E does nothing
					// until GrowingFinished is true. The yield goes into the stock and into
					// LastWeedEarned, which starts the gain text further down in this same frame.
					if (hit.collider.gameObject.GetComponent<WeedGrow> ().GrowingFinished) {
						GetComponent<AudioSource> ().PlayOneShot (GrowthFinishAudio);
						MarketScript.LastWeedEarned = hit.collider.gameObject.GetComponent<WeedGrow> ().ReceiveYield ();
						CurrentWeed += MarketScript.LastWeedEarned;
						hit.collider.gameObject.GetComponent<WeedGrow> ().Replant ();
						// Marks spot 1 free and hides its plant so it can be planted again; the
						// other three harvest blocks do the same for their own spots.
						isWeedPlace1Empty = true;
						WeedObject1.SetActive (false);
						HarvestCount++;
						Debug.Log ("Hcount " + HarvestCount);
					}
				}
				if (hit.collider.gameObject.tag == "GrowingWeed2") {
					if (hit.collider.gameObject.GetComponent<WeedGrow> ().GrowingFinished) {
						GetComponent<AudioSource> ().PlayOneShot (GrowthFinishAudio);
						MarketScript.LastWeedEarned = hit.collider.gameObject.GetComponent<WeedGrow> ().ReceiveYield ();
						CurrentWeed += MarketScript.LastWeedEarned;
						hit.collider.gameObject.GetComponent<WeedGrow> ().Replant ();
						isWeedPlace2Empty = true;
						WeedObject2.SetActive (false);
						HarvestCount++;
						Debug.Log ("Hcount " + HarvestCount);
					}
				}
				if (hit.collider.gameObject.tag == "GrowingWeed3") {
					if (hit.collider.gameObject.GetComponent<WeedGrow> ().GrowingFinished) {
						GetComponent<AudioSource> ().PlayOneShot (GrowthFinishAudio);
						MarketScript.LastWeedEarned = hit.collider.gameObject.GetComponent<WeedGrow> ().ReceiveYield ();
						CurrentWeed += MarketScript.LastWeedEarned;
						hit.collider.gameObject.GetComponent<WeedGrow> ().Replant ();
						isWeedPlace3Empty = true;
						WeedObject3.SetActive (false);
						HarvestCount++;
						Debug.Log ("Hcount " + HarvestCount);
					}
				}
				if (hit.collider.gameObject.tag == "GrowingWeed4") {
					if (hit.collider.gameObject.GetComponent<WeedGrow> ().GrowingFinished) {
						GetComponent<AudioSource> ().PlayOneShot (GrowthFinishAudio);
						MarketScript.LastWeedEarned = hit.collider.gameObject.GetComponent<WeedGrow> ().ReceiveYield ();
						CurrentWeed += MarketScript.LastWeedEarned;
						hit.collider.gameObject.GetComponent<WeedGrow> ().Replant ();
						isWeedPlace4Empty = true;
						WeedObject4.SetActive (false);
						HarvestCount++;
						Debug.Log ("Hcount " + HarvestCount);
					}
				}

				//Use Market
				if (hit.collider.gameObject.tag == "Laptop") {
					// Skipped while the market is already open, so repeated E presses do not run
					// OpenLaptop again.
					if (!IsMarketOpen)
						OpenLaptop ();
				}
			}
		}

		//Exit Market
		if (Input.GetKeyDown (KeyCode.Escape))
			if (IsMarketOpen) {
				// PauseMenu is told that this key down closed the market, so the matching key up
				// does not open the pause menu.
				ExitLaptop ();
				GetComponent<PauseMenu> ().DisablePauseMenu ();
			}

		//Show Money Gotten Off
		if (MarketScript.LastMoneyEarned > 0) {
			// MarketScript.SellWeed sets LastMoneyEarned, so any sale closes the laptop. Clearing
			// the value afterwards makes this run once per sale, and a sale of 0 g never gets
			// here.
			PlaySoundOverPlayer (PickupSound);
			ExitLaptop ();
			LastCashTxt.text = "+" + MarketScript.LastMoneyEarned + "$";
			lastCashFadeOut = true;
			MarketScript.LastMoneyEarned = 0;
		}

		//Fade Out LastCashTxt
		if (lastCashFadeOut) {
			// The text is held at full alpha for 3 s and then loses 0.025 alpha each frame, so it
			// vanishes after about 40 frames, roughly two-thirds of a second at 60 fps. A second
			// gain during a fade replaces the text but does not reset the timer or the alpha.
			LastCashTxt.color = new Color (LastCashTxt.color.r, LastCashTxt.color.g, LastCashTxt.color.b, curAlphaCashFade);
			lastCashFadeTime += Time.deltaTime;
			if (lastCashFadeTime > 3f) {
				curAlphaCashFade -= 0.025f;
				if (curAlphaCashFade < 0.025f) {
					lastCashFadeOut = false;
					lastCashFadeTime = 0f;

					LastCashTxt.color = new Color (LastCashTxt.color.r, LastCashTxt.color.g, LastCashTxt.color.b, 0);
					curAlphaCashFade = 1f;
				}
			}
		}

		//Show Weed Gotten Off
		if (MarketScript.LastWeedEarned > 0) {
			// Same scheme as the cash text but with a 2 s hold; it also arms the pickup sound,
			// which WaitForPickupSound plays 1.5 s later.
			LastWeedTxt.text = "+" + MarketScript.LastWeedEarned + "g";
			lastWeedFadeOut = true;
			pickupSoundPlayed = false;
			MarketScript.LastWeedEarned = 0;
		}

		//Fade Out LastWeedTxt
		if (lastWeedFadeOut) {
			LastWeedTxt.color = new Color (LastWeedTxt.color.r, LastWeedTxt.color.g, LastWeedTxt.color.b, curAlphaWeedFade);
			lastWeedFadeTime += Time.deltaTime;
			if (lastWeedFadeTime > 2f) {
				curAlphaWeedFade -= 0.025f;
				if (curAlphaWeedFade < 0.025f) {
					lastWeedFadeOut = false;
					lastWeedFadeTime = 0f;

					LastWeedTxt.color = new Color (LastWeedTxt.color.r, LastWeedTxt.color.g, LastWeedTxt.color.b, 0);
					curAlphaWeedFade = 1f;
				}
			}
		}

		// Called every frame so that a pending pickup sound keeps counting down even after the
		// fade has ended.
		WaitForPickupSound (1.5f);
	}

	//Called at a fixed time
	void FixedUpdate () {

		//Write Weed and Cash
		curWeedTxt.text = CurrentWeed + "g";
		// FixedUpdate does not run while Time.timeScale is 0, so these labels stay frozen while
		// the pause menu is open.
		curWeedShadowTxt.text = CurrentWeed + "g";
		curCashTxt.text = CurrentCash + "$";
		curCashShadowTxt.text = CurrentCash + "$";
	}

	//Wait for the specified time to play the pickup sound
	private void WaitForPickupSound (float sec) {
		// The delay counts scaled time: while paused the sound waits, and at the market's half
		// time scale it takes 3 real seconds.
		if (!pickupSoundPlayed) {
			waitForPickupSound += Time.deltaTime;
			if (waitForPickupSound > sec) {
				GetComponentInChildren<AudioSource> ().PlayOneShot (PickupSound);
				pickupSoundPlayed = true;
				waitForPickupSound = 0f;
			}
		}
	}

	//Fade out the specified text
	public void TextFadeOut (float WaitTime, float Speed, Text gText, bool FadeOut, float maxAlphaVar = 1f) {

		gText.color = new Color (gText.color.r, gText.color.g, gText.color.b, maxAlphaVar);
		WaitTime += Time.deltaTime;
		if (WaitTime > 3f) {
			maxAlphaVar -= Speed;
			if (maxAlphaVar < Speed) {
				FadeOut = false;
				WaitTime = 0f;

				gText.color = new Color (gText.color.r, gText.color.g, gText.color.b, 0);
				maxAlphaVar = 1f;
			}
		}
	}

	//Open Market
	public void OpenLaptop() {
		// Halving Time.timeScale slows every scaled timer, such as GameSaver's save interval and
		// the fades here. Disabling the controller stops movement and mouse look so the cursor can
		// work the market UI.
		MarketUI.SetActive (true);
		IsMarketOpen = true;
		Cursor.visible = true;
		Time.timeScale = 0.5f;
		FPSController.enabled = false;
	}

	//Exit Market
	public void ExitLaptop() {
		// Restores time scale 1 unconditionally; after Escape, PauseMenu.DisablePauseMenu keeps
		// the pause menu closed.
		MarketUI.SetActive (false);
		IsMarketOpen = false;
		Cursor.visible = false;
		Time.timeScale = 1f;
		FPSController.enabled = true;
	}

	//Play the specified sound clip over the player, in a 2D manner
	public void PlaySoundOverPlayer (AudioClip clip) {
		// PlayOneShot lets clips on this AudioSource overlap without cutting each other off.
		GetComponent<AudioSource> ().PlayOneShot (clip);
	}
}

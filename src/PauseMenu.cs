using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class PauseMenu : MonoBehaviour {

	//Declare variables
	public GameObject PauseMenuGO;
	public bool isPauseActive;
	public GameObject ControlsGO;
	public bool isControlsGOEnabled;
	private FirstPersonController FPSController;
	private bool marketClosedByEscape;

	//Called at the beginning
	void Start () {

		PauseMenuGO.SetActive (false);
		isPauseActive = false;
		ControlsGO.SetActive (false);
		isControlsGOEnabled = false;
		FPSController = GetComponent<FirstPersonController> ();
	}
	
	//Called when frames come
	void Update () {

		// The key up of the Escape whose key down closed the market does not open the pause menu.
		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (!PlayerScript.IsMarketOpen && !marketClosedByEscape)
				TogglePauseMenu ();
			marketClosedByEscape = false;
		}
	}

	//Open or close Pause Menu
	private void TogglePauseMenu () {
		if (!isPauseActive) {
			
			// A time scale of zero stops deltaTime-based timers such as autosave and plant growth.
			Time.timeScale = 0f;
			Cursor.visible = true;
			FPSController.enabled = false;
			PauseMenuGO.SetActive (true);
			isPauseActive = true;
		} 
		else if (isPauseActive) {
			Cursor.visible = false;
			Time.timeScale = 1f;
			FPSController.enabled = true;
			PauseMenuGO.SetActive (false);
			isPauseActive = false;
			// Closing the pause menu also hides Controls so it never outlives the menu.
			ControlsGO.SetActive (false);
			isControlsGOEnabled = false;
		}
	}

	//Disable Pause Menu because player leaves market with Escape
	public void DisablePauseMenu () {
		
		marketClosedByEscape = true;
		Cursor.visible = false;
		Time.timeScale = 1f;
		FPSController.enabled = true;
		PauseMenuGO.SetActive (false);
		isPauseActive = false;
		ControlsGO.SetActive (false);
		isControlsGOEnabled = false;
	}

	//Toggle state of Controls GameObject
	public void ToggleControls () {
		// Controls can only be toggled while the pause menu is open.
		if (isPauseActive) {
			if (!isControlsGOEnabled) {

				isControlsGOEnabled = true;
				ControlsGO.SetActive (true);
			} else if (isControlsGOEnabled) {

				isControlsGOEnabled = false;
				ControlsGO.SetActive (false);
			}
		}
	}

	//Disable Controls
	public void DisableControlsGO () {
		isControlsGOEnabled = false;
		ControlsGO.SetActive (false);
	}

	//Enable Controls
	public void EnableControlsGO () {
		isControlsGOEnabled = true;
		ControlsGO.SetActive (true);
	}

	//Exit game
	public void ExitGame () {
		Application.Quit ();
	}
}

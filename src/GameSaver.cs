/*
 * Saves and loads the player's progress as JSON in PlayerData.dat under
 * Application.persistentDataPath. Update writes a save every 15 seconds of game time by copying
 * static fields of PlayerScript and MarketScript into a PlayerData object. LoadStats copies them
 * back and is called from PlayerScript.Start.
 */
using UnityEngine;
using System;
using System.IO;

public class GameSaver : MonoBehaviour {

	//Declare variables
	private float TimePast;
	
	//Called at the beginning
	void Start () {

		TimePast = 0f;
	}
	
	//Called when frames come
	void Update () {

		//Save every 15 seconds
		TimePast += Time.deltaTime;
		// The timer uses scaled time, so nothing is saved while the game is paused at time scale
		// 0, and with the market open at 0.5 a save comes every 30 real seconds; resetting to 0
		// drops any overshoot.
		if (TimePast > 15f) {
			SaveStats ();
			TimePast = 0f;
		}
	}

	//Save Stats to PlayerData.dat
	public void SaveStats() {

		PlayerData TheData = new PlayerData ();

		TheData.Cash = PlayerScript.CurrentCash;
		TheData.Weed = PlayerScript.CurrentWeed;
		TheData.HarvestCount = PlayerScript.HarvestCount;
		TheData.LampsUpgraded = MarketScript.LampsUpgraded;
		TheData.SoilAndFertilizerUpgraded = MarketScript.SoilAndFertilizerUpgraded;
		TheData.TutorialShown = PlayerScript.TutorialShown;

		File.WriteAllText (Application.persistentDataPath + "/PlayerData.dat", JsonUtility.ToJson (TheData));
		Debug.Log ("Game Saved.");
	}

	//Load Stats from PlayerData.dat file
	public void LoadStats () {

		if (File.Exists (Application.persistentDataPath + "/PlayerData.dat")) {
			PlayerData TheData;
			try {
				TheData = JsonUtility.FromJson<PlayerData> (File.ReadAllText (Application.persistentDataPath + "/PlayerData.dat"));
			}
			catch (ArgumentException) {
				// If the text cannot be parsed, every static field keeps its current value.
				return;
			}
			if (TheData == null)
				return;
			PlayerScript.CurrentCash = TheData.Cash;
			PlayerScript.CurrentWeed = TheData.Weed;
			PlayerScript.HarvestCount = TheData.HarvestCount;
			MarketScript.LampsUpgraded = TheData.LampsUpgraded;
			MarketScript.SoilAndFertilizerUpgraded = TheData.SoilAndFertilizerUpgraded;
			PlayerScript.TutorialShown = TheData.TutorialShown;
			Debug.Log ("Game Loaded.");
		}
	}
}
[Serializable]
class PlayerData {

	public long Cash;
	public long Weed;
	public int HarvestCount;
	public bool LampsUpgraded;
	public bool SoilAndFertilizerUpgraded;
	public bool TutorialShown;
}

// The start: does the Unity player's part. Builds the game's two scenes in code, as Unity's scene files would, runs their frames and feeds them the typed keys and clicks.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public static class Host {

	//Start in the loading screen and play the commands read, one a line
	public static void Main () {

		Register ();
		SceneManager.LoadScene (0);
		string line;
		while (!PlayerLoop.quit && (line = Console.ReadLine ()) != null) {
			try {
				Command (line.Split (' ', StringSplitOptions.RemoveEmptyEntries));
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is NullReferenceException || e is InvalidOperationException) {
				Console.WriteLine ("Unknown command or name: " + line);
			}
		}
	}

	//Register the scene builders by build index
	public static void Register () {

		SceneManager.buildScenes.Clear ();
		SceneManager.buildScenes.Add (LoadingScene);
		SceneManager.buildScenes.Add (GameScene);
	}

	//Play one command
	public static void Command (params string[] words) {

		switch (words.FirstOrDefault ()) {
		case "wait":
			PlayerLoop.Run (float.Parse (words[1], CultureInfo.InvariantCulture));
			break;
		case "press":
			Key (words[1], true);
			Key (words[1], false);
			break;
		case "hold":
		case "release":
			Key (words[1], words[0] == "hold");
			break;
		case "look":
			//Turns the camera as the mouse would, while the controller is on
			Transform eye = Camera.main.transform;
			if (GameObject.Find ("Player").GetComponent<FirstPersonController> ().enabled)
				eye.rotation = Quaternion.LookRotation (GameObject.Find (words[1]).transform.position - eye.position);
			break;
		case "click":
			//A button calls the public method of that name on the scene's object that has it
			Input.SetMouseButtonDown ();
			if (words.Length > 1) {
				MonoBehaviour owner = GameObject.FindObjectsOfType<MonoBehaviour> ().First (b => b.GetType ().GetMethod (words[1]) != null);
				MethodInfo method = owner.GetType ().GetMethod (words[1]);
				method.Invoke (owner, method.GetParameters ().Select (p => Convert.ChangeType (words[2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray ());
			}
			PlayerLoop.Frame ();
			break;
		case "show":
			foreach (Image panel in GameObject.FindObjectsOfType<Image> ().Where (i => i.drawn))
				Console.WriteLine ("Panel " + panel.gameObject.name);
			foreach (Text text in GameObject.FindObjectsOfType<Text> ().Where (t => t.drawn))
				Console.WriteLine (text.gameObject.name + ": " + text.text);
			Console.WriteLine ("Time scale " + Time.timeScale + ", cursor visible " + Cursor.visible + ", field of view " + Camera.main?.fieldOfView);
			break;
		default:
			throw new ArgumentException ();
		}
	}

	//A key goes down or up for one frame
	private static void Key (string name, bool down) {

		Input.SetKey (Enum.Parse<KeyCode> (name), down);
		PlayerLoop.Frame ();
	}

	//Build index 0: the loading screen
	public static void LoadingScene () {

		Add<LoadingImage> ("LoadingImage").RotationSpeed = 90f;
		Add<BackgroundAnimation> ("TitleBackground").RotationSpeed = 3f;
		Add<ForegroundAnimation> ("TitleForeground").Speed = 0.5f;
	}

	//Build index 1: the grow room
	public static void GameScene () {

		GameObject player = new GameObject ("Player");
		player.AddComponent<AudioSource> ();
		player.AddComponent<FirstPersonController> ();
		player.AddComponent<GameSaver> ();
		PauseMenu pause = player.AddComponent<PauseMenu> ();
		PlayerScript playerScript = player.AddComponent<PlayerScript> ();
		Camera camera = Add<Camera> ("Camera", player);
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3 (0f, 1f, 0f);

		//Four pots, each with its weed standing between it and the player
		GameObject canvas = new GameObject ("Canvas");
		GameObject[] weeds = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			string number = i == 0 ? "" : (i + 1).ToString ();
			Collider pot = Add<Collider> ("WeedPlace" + number);
			pot.tag = "WeedPlace" + number;
			pot.transform.position = new Vector3 (4f * i - 6f, 1f, 6f);
			WeedGrow weed = Add<WeedGrow> ("WeedObject" + (i + 1));
			weed.tag = "GrowingWeed" + number;
			weed.transform.position = pot.transform.position * 0.8f;
			weed.gameObject.AddComponent<Collider> ();
			weed.GrowingTime = 20f;
			weed.Yield = 50;
			weeds[i] = weed.gameObject;
		}
		playerScript.WeedObject1 = weeds[0];
		playerScript.WeedObject2 = weeds[1];
		playerScript.WeedObject3 = weeds[2];
		playerScript.WeedObject4 = weeds[3];
		playerScript.WeedPlantAudio = Clip ("WeedPlantAudio");
		playerScript.GrowthFinishAudio = Clip ("GrowthFinishAudio");
		playerScript.PickupSound = Clip ("PickupSound");
		playerScript.curWeedTxt = Add<Text> ("curWeedTxt", canvas);
		playerScript.curWeedShadowTxt = Add<Text> ("curWeedShadowTxt", canvas);
		playerScript.curCashTxt = Add<Text> ("curCashTxt", canvas);
		playerScript.curCashShadowTxt = Add<Text> ("curCashShadowTxt", canvas);
		playerScript.LastCashTxt = Add<Text> ("LastCashTxt", canvas);
		playerScript.LastWeedTxt = Add<Text> ("LastWeedTxt", canvas);
		Collider laptop = Add<Collider> ("Laptop");
		laptop.tag = "Laptop";
		laptop.transform.position = new Vector3 (0f, 1f, -4f);

		//The market, always active, and its panels
		GameObject marketUI = Panel ("MarketUI", canvas, "Market");
		MarketScript market = Add<MarketScript> ("Market");
		market.gameObject.AddComponent<AudioSource> ();
		market.MouseCursor = new Texture2D ();
		market.ClickSound = Clip ("ClickSound");
		market.CurrentMoneyTxt = Add<Text> ("CurrentMoneyTxt", marketUI);
		market.CurrentWeedStockTxt = Add<Text> ("CurrentWeedStockTxt", marketUI);
		market.CurrentWeedStockShadowTxt = Add<Text> ("CurrentWeedStockShadowTxt", marketUI);
		market.CurrentMarketPriceTxt = Add<Text> ("CurrentMarketPriceTxt", marketUI);
		market.CurrentMarketPriceShadowTxt = Add<Text> ("CurrentMarketPriceShadowTxt", marketUI);
		market.UpgradesUI = Panel ("UpgradesUI", marketUI, "Lamps 20000$, soil and fertilizer 40000$");
		playerScript.MarketUI = marketUI;
		pause.PauseMenuGO = Panel ("PauseMenu", canvas, "Paused");
		pause.ControlsGO = Panel ("Controls", canvas, "E: plant, harvest, use the laptop. LeftAlt: zoom. Escape: pause");

		ShowTutorial tutorial = Add<ShowTutorial> ("Tutorial", canvas);
		tutorial.timeToFadeOut = 5f;
		tutorial.TutorialText1 = Panel ("TutorialText1", canvas, "Look at a pot and press E to plant");
		tutorial.TutorialText2 = Panel ("TutorialText2", canvas, "Press E at a grown weed to harvest it");
		tutorial.TutorialText3 = Panel ("TutorialText3", canvas, "Sell your weed on the laptop");
		Add<FanRotator> ("Fan").RotationSpeed = 180f;
	}

	//A new object with that component, under parent
	private static T Add<T> (string name, GameObject parent = null) where T : Component, new() {

		GameObject created = new GameObject (name);
		created.transform.parent = parent?.transform;
		return created.AddComponent<T> ();
	}

	//A panel: an Image with a child Text
	private static GameObject Panel (string name, GameObject parent, string text) {

		GameObject panel = Add<Image> (name, parent).gameObject;
		Add<Text> (name + "Text", panel).text = text;
		return panel;
	}

	private static AudioClip Clip (string name) {

		return new AudioClip { name = name };
	}
}

// The tests of the game's jobs, through the scenes that host/ builds and its commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance for each test, so the constructor resets the shared static state
/// before every test and Dispose removes its save folder afterwards; the assembly attribute runs
/// the tests one at a time because they all share these statics and the console.
/// </summary>
public class GameTests : IDisposable {

	/// <summary>
	/// The stub AudioSource writes "Sound: " and the clip's name to the console, so this writer
	/// lets Count check which sounds played.
	/// </summary>
	private readonly StringWriter output = new StringWriter ();

	//Reset the scripts' static fields and save to a temporary folder
	public GameTests () {

		// The redirect is process-wide; each test gets a fresh writer, so sound counts start from
		// zero.
		Console.SetOut (output);
		// A new temporary folder per test keeps one test's PlayerData.dat from being loaded by
		// another.
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
		PlayerScript.TutorialShown = MarketScript.LampsUpgraded = MarketScript.SoilAndFertilizerUpgraded = PlayerLoop.quit = false;
		PlayerScript.CurrentWeed = PlayerScript.CurrentCash = MarketScript.LastMoneyEarned = MarketScript.LastWeedEarned = 0;
		PlayerScript.HarvestCount = 0;
		Time.timeScale = 1f;
		// Re-registering the builders makes SceneManager.LoadScene (0) and (1) build the loading
		// screen and the grow room.
		Host.Register ();
	}

	public void Dispose () {

		Directory.Delete (Application.persistentDataPath, true);
	}

	/// <summary>
	/// Unlike Main, this splits on single spaces and catches nothing, so a bad command or name
	/// fails the test instead of printing a message.
	/// </summary>
	private static void Run (params string[] commands) {

		foreach (string command in commands)
			Host.Command (command.Split (' '));
	}

	/// <summary>
	/// GameObject.Find sees only objects active in the hierarchy, so an inactive object gives null
	/// here.
	/// </summary>
	private static T Find<T> (string name) where T : class {

		return GameObject.Find (name)?.GetComponent<T> ();
	}

	/// <summary>
	/// Loads build index 1 directly, skipping the loading screen; 0.1 s is 6 frames, and the first
	/// of them calls every Start.
	/// </summary>
	private static PlayerScript Game () {

		SceneManager.LoadScene (1);
		Run ("wait 0.1");
		return Find<PlayerScript> ("Player");
	}

	/// <summary>
	/// Matches whole trimmed lines, so a trailing carriage return does not break the match.
	/// </summary>
	private int Count (string line) {

		return output.ToString ().Split ('\n').Count (l => l.Trim () == line);
	}

	/// <summary>
	/// 14.9 s is 894 frames, just short of 15 s; 0.2 s more passes it, and the game scene is then
	/// built at the end of a frame.
	/// </summary>
	[Fact]
	public void LoadingScreenGivesWayToTheGameAfter15SecondsOrAtAKey () {

		SceneManager.LoadScene (0);
		Run ("wait 14.9");
		Assert.Null (GameObject.Find ("Player"));
		Run ("wait 0.2");
		Assert.NotNull (GameObject.Find ("Player"));
		foreach (string key in new[] { "Space", "Return", "KeypadEnter" }) {
			SceneManager.LoadScene (0);
			Run ("wait 1", "press " + key);
			Assert.NotNull (GameObject.Find ("Player"));
		}
	}

	/// <summary>
	/// rotation.y of a turn about the up axis is the sine of half its angle: 30 minus 3 degrees a
	/// second times 0.5 s gives 28.5 degrees, so y is about sin(14.25°) ≈ 0.246.
	/// </summary>
	[Fact]
	public void TitleBackgroundTurnsBackFrom30Degrees () {

		SceneManager.LoadScene (0);
		Transform background = GameObject.Find ("TitleBackground").transform;
		Run ("wait 0.5");
		Assert.InRange (background.rotation.y, 0.24f, 0.26f);
		Assert.False (BackgroundAnimation.AnimationDone);
		Run ("wait 10");
		Assert.True (background.rotation.y <= 0f && background.rotation.y > -0.01f);
		Assert.True (BackgroundAnimation.AnimationDone);
	}

	/// <summary>
	/// LoadingImage is disabled before 35 seconds of waiting, more than the 15 after which the
	/// first test expects the game scene.
	/// </summary>
	[Fact]
	public void TitleForegroundMovesLeftFor30Seconds () {

		SceneManager.LoadScene (0);
		Find<LoadingImage> ("LoadingImage").enabled = false;
		Transform foreground = GameObject.Find ("TitleForeground").transform;
		Run ("wait 10");
		// The object starts at x 0 and moves at 0.5 a second, so 10 s gives -5, and the move stops
		// at -15 after 30 s even though 35 s have passed.
		Assert.Equal (-5f, foreground.position.x, 2);
		Assert.False (ForegroundAnimation.AnimationDone);
		Run ("wait 25");
		Assert.Equal (-15f, foreground.position.x, 1);
		Assert.True (ForegroundAnimation.AnimationDone);
	}

	[Fact]
	public void FanTurnsItsSpeedInDegreesASecond () {

		Game ();
		Run ("wait 0.4");
		// 0.1 s in Game plus 0.4 s is 30 frames at 180 degrees a second, a 90 degree turn, whose
		// quaternion y is sin(45°).
		Assert.Equal (Math.Sin (Math.PI / 4), GameObject.Find ("Fan").transform.rotation.y, 3);
	}

	[Fact]
	public void AutosaveIsLoadedByTheNextGame () {

		Game ();
		PlayerScript.CurrentCash = 1234;
		PlayerScript.CurrentWeed = 56;
		PlayerScript.HarvestCount = 3;
		PlayerScript.TutorialShown = MarketScript.LampsUpgraded = MarketScript.SoilAndFertilizerUpgraded = true;
		// 0.1 s in Game plus 14.8 s is 14.9 s, before the 15 s autosave; 0.2 s more passes it.
		Run ("wait 14.8");
		Assert.False (File.Exists (Application.persistentDataPath + "/PlayerData.dat"));
		Run ("wait 0.2");
		PlayerScript.CurrentCash = PlayerScript.CurrentWeed = PlayerScript.HarvestCount = 0;
		PlayerScript.TutorialShown = MarketScript.LampsUpgraded = MarketScript.SoilAndFertilizerUpgraded = false;
		Game ();
		Assert.Equal ((1234L, 56L, 3), (PlayerScript.CurrentCash, PlayerScript.CurrentWeed, PlayerScript.HarvestCount));
		Assert.True (PlayerScript.TutorialShown && MarketScript.LampsUpgraded && MarketScript.SoilAndFertilizerUpgraded);
	}

	[Fact]
	public void EmptyOrMalformedSaveLeavesTheValues () {

		// Empty text makes the stub FromJson give null, and the cut-off JSON makes it throw; in
		// both cases the cash set beforehand must survive.
		foreach (string text in new[] { "", "{\"Cash\": 5," }) {
			File.WriteAllText (Application.persistentDataPath + "/PlayerData.dat", text);
			PlayerScript.CurrentCash = 77;
			Game ();
			Assert.Equal (77, PlayerScript.CurrentCash);
		}
	}

	[Fact]
	public void PlantingShowsTheWeedOnceAtEachPot () {

		PlayerScript player = Game ();
		GameObject[] weeds = { player.WeedObject1, player.WeedObject2, player.WeedObject3, player.WeedObject4 };
		foreach (string pot in new[] { "WeedPlace", "WeedPlace2", "WeedPlace3", "WeedPlace4" })
			Run ("look " + pot, "press E", "press E");
		Assert.All (weeds, weed => Assert.True (weed.activeSelf));
		Assert.Equal (4, Count ("Sound: WeedPlantAudio"));
	}

	[Fact]
	public void GrownWeedIsHarvestedHiddenAndReset () {

		PlayerScript player = Game ();
		// GrowingTime is 20 s, so after 19 s (plus the frames of the presses) the first harvest
		// gives nothing; 1 s more passes 20 and the second gives the Yield of 50.
		Run ("look WeedPlace2", "press E", "wait 19", "look WeedObject2", "press E");
		Assert.Equal (0, PlayerScript.CurrentWeed);
		Run ("wait 1", "press E");
		Assert.Equal ((50L, 1), (PlayerScript.CurrentWeed, PlayerScript.HarvestCount));
		Assert.False (player.WeedObject2.activeSelf);
		Assert.Equal ("+50g", player.LastWeedTxt.text);
		Assert.True (player.LastWeedTxt.drawn);
		// The pickup sound must come between 1.4 and 1.6 seconds after the harvest, and the +50g
		// text must be gone by 3.1 seconds.
		Run ("wait 1.4");
		Assert.Equal (0, Count ("Sound: PickupSound"));
		Run ("wait 0.2");
		Assert.Equal (1, Count ("Sound: PickupSound"));
		Run ("wait 1.5");
		Assert.False (player.LastWeedTxt.drawn);
		// A fresh replant is not grown, so pressing E on it leaves the stock at 50.
		Run ("look WeedPlace2", "press E", "look WeedObject2", "press E");
		Assert.False (player.WeedObject2.GetComponent<WeedGrow> ().GrowingFinished);
		Assert.Equal (50, PlayerScript.CurrentWeed);
	}

	[Fact]
	public void EachPotsGrownWeedIsHarvested () {

		Game ();
		Run ("look WeedPlace", "press E", "look WeedPlace3", "press E", "look WeedPlace4", "press E", "wait 21");
		Run ("look WeedObject1", "press E", "look WeedObject3", "press E", "look WeedObject4", "press E");
		// Three pots, each with the Yield of 50, make 150 g after the 20 s growing time.
		Assert.Equal ((150L, 3), (PlayerScript.CurrentWeed, PlayerScript.HarvestCount));
	}

	[Fact]
	public void HudFollowsStockAndCashAndLeftAltZooms () {

		PlayerScript player = Game ();
		PlayerScript.CurrentWeed = 12;
		PlayerScript.CurrentCash = 345;
		// hold sets the key down for a single frame, which is enough to change the HUD and the
		// field of view.
		Run ("hold LeftAlt");
		Assert.Equal (("12g", "12g", "345$", "345$"), (player.curWeedTxt.text, player.curWeedShadowTxt.text, player.curCashTxt.text, player.curCashShadowTxt.text));
		Assert.Equal (30f, Camera.main.fieldOfView);
		Run ("release LeftAlt");
		Assert.Equal (60f, Camera.main.fieldOfView);
	}

	[Fact]
	public void LaptopOpensTheMarketAndEscapeClosesIt () {

		PlayerScript player = Game ();
		PlayerScript.CurrentWeed = 8;
		PlayerScript.CurrentCash = 9;
		Run ("look Laptop", "press E");
		Assert.True (player.MarketUI.activeSelf && Cursor.visible && !player.GetComponent<FirstPersonController> ().enabled);
		Assert.Equal (0.5f, Time.timeScale);
		Assert.InRange (MarketScript.MarketPrice, 7, 19);
		Assert.Equal ("Current Price: " + MarketScript.MarketPrice + "$/g", Find<Text> ("CurrentMarketPriceShadowTxt").text);
		Assert.Equal (("9$", "In Stock: 8g"), (Find<Text> ("CurrentMoneyTxt").text, Find<Text> ("CurrentWeedStockShadowTxt").text));
		Run ("hold Escape");
		Assert.False (player.MarketUI.activeSelf || Cursor.visible || PlayerScript.IsMarketOpen);
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void SellingPaysGramsTimesPriceAndClosesTheLaptop () {

		PlayerScript player = Game ();
		PlayerScript.CurrentWeed = 100;
		PlayerScript.HarvestCount = 2;
		// Convert.ChangeType turns "40" into SellWeed's parameter type before the call.
		Run ("look Laptop", "press E", "click SellWeed 40");
		Assert.Equal ((40L * MarketScript.MarketPrice, 60L), (PlayerScript.CurrentCash, PlayerScript.CurrentWeed));
		Assert.False (player.MarketUI.activeSelf);
		Assert.Equal ("+" + PlayerScript.CurrentCash + "$", player.LastCashTxt.text);
		Run ("wait 3.6");
		Assert.True (player.LastCashTxt.drawn);
		Run ("wait 0.2");
		Assert.False (player.LastCashTxt.drawn);
		// E still hits the laptop, since the camera has not turned; selling the remaining 60 g
		// brings the cash to 100 grams times the price and the harvest count to 0.
		Run ("press E", "click SellAllWeed");
		Assert.Equal ((100L * MarketScript.MarketPrice, 0L, 0), (PlayerScript.CurrentCash, PlayerScript.CurrentWeed, PlayerScript.HarvestCount));
		// With no stock left, neither sale changes anything and the market stays open.
		Run ("press E", "click SellAllWeed", "click SellWeed 40");
		Assert.True (player.MarketUI.activeSelf);
		Assert.Equal ((100L * MarketScript.MarketPrice, 0L), (PlayerScript.CurrentCash, PlayerScript.CurrentWeed));
	}

	[Fact]
	public void UpgradesTakeTheirPriceAndChangeTheNextWeed () {

		PlayerScript player = Game ();
		Run ("look Laptop", "press E", "click OpenUpgrades");
		Assert.True (Find<Image> ("UpgradesUI").drawn);
		Run ("click ExitUpgrades");
		Assert.Null (GameObject.Find ("UpgradesUI"));
		// Lamps cost 20000 and soil 40000, so 19999 buys neither, while 60000 buys both and leaves
		// 0.
		PlayerScript.CurrentCash = 19999;
		Run ("click UpgradeLights", "click UpgradeSoilAndFertilizer");
		Assert.False (MarketScript.LampsUpgraded || MarketScript.SoilAndFertilizerUpgraded);
		Assert.Equal (19999, PlayerScript.CurrentCash);
		PlayerScript.CurrentCash = 60000;
		// Doubled growth makes the 20 s weed ready in 10 s, so 10.1 s suffices, and doubled soil
		// turns the Yield of 50 into 100.
		Run ("click UpgradeLights", "click UpgradeSoilAndFertilizer", "hold Escape", "look WeedPlace", "press E", "wait 10.1", "look WeedObject1", "press E");
		Assert.True (MarketScript.LampsUpgraded && MarketScript.SoilAndFertilizerUpgraded);
		Assert.Equal ((0L, 100L), (PlayerScript.CurrentCash, PlayerScript.CurrentWeed));
		Assert.False (player.WeedObject1.activeSelf);
	}

	[Fact]
	public void EscapeReleasePausesAndResumesButNotInTheMarket () {

		PlayerScript player = Game ();
		PauseMenu pause = player.GetComponent<PauseMenu> ();
		// ToggleControls before pausing must leave the controls hidden; a key coming up on Escape
		// opens the pause menu.
		Run ("click ToggleControls", "look WeedPlace", "press E", "release Escape");
		Assert.False (pause.ControlsGO.activeSelf);
		Assert.True (pause.PauseMenuGO.activeSelf && Cursor.visible && !player.GetComponent<FirstPersonController> ().enabled);
		Run ("wait 25", "click ToggleControls");
		Assert.True (pause.ControlsGO.activeSelf);
		Run ("click DisableControlsGO");
		Assert.False (pause.ControlsGO.activeSelf);
		Run ("click EnableControlsGO");
		Assert.True (pause.ControlsGO.activeSelf);
		// The 25 seconds waited while paused must leave the weed ungrown, so E after resuming
		// harvests nothing.
		Run ("release Escape", "look WeedObject1", "press E");
		Assert.False (pause.PauseMenuGO.activeSelf || pause.ControlsGO.activeSelf || Cursor.visible);
		Assert.Equal ((1f, 0L), (Time.timeScale, PlayerScript.CurrentWeed));
		Run ("look Laptop", "press E", "release Escape");
		Assert.False (pause.PauseMenuGO.activeSelf);
		// press gives Escape a down frame and then an up frame; with the market open, the first
		// press only closes it, and the second press pauses.
		Run ("press Escape");
		Assert.False (pause.PauseMenuGO.activeSelf || PlayerScript.IsMarketOpen);
		Run ("press Escape");
		Assert.True (pause.PauseMenuGO.activeSelf);
		Run ("click ExitGame");
		Assert.True (PlayerLoop.quit);
	}

	[Fact]
	public void TutorialShowsItsPanelsInTurnInANewGameOnly () {

		Game ();
		string Shown () => string.Join (",", GameObject.FindObjectsOfType<Image> ().Where (i => i.drawn).Select (i => i.gameObject.name));
		// Counting from Game's 0.1 s, the waits end at 1.9, 4, 8, 11, 14.5, 17 and 31 seconds, so
		// each panel is checked shortly after it should appear and again after it should have
		// faded.
		foreach (var (seconds, panels) in new[] { ("1.8", ""), ("2.1", "TutorialText1"), ("4", ""), ("3", "TutorialText2"), ("3.5", ""), ("2.5", "TutorialText3"), ("14", "") }) {
			Run ("wait " + seconds);
			Assert.Equal (panels, Shown ());
		}
		Assert.True (PlayerScript.TutorialShown);
		// TutorialShown stays true, so a second game shows no panel.
		Game ();
		Run ("wait 10");
		Assert.Equal ("", Shown ());
	}

	[Fact]
	public void LeftClickPlaysTheClickSound () {

		Game ();
		// A click with no method name only sets the left button down for one frame.
		Run ("click");
		Assert.Equal (1, Count ("Sound: ClickSound"));
	}
}

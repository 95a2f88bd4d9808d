/*
 * Runs a one-time, timed sequence of three tutorial panels, each a UI Image with a Text child.
 * Start hides panels 2 and 3 by color alpha and either readies panel 1 or, when
 * PlayerScript.TutorialShown is already true, hides all three. Update drives the whole sequence
 * from a single countdown, timeToFadeOut, after a two-second delay, and at the end sets
 * TutorialShown so that GameSaver stores it and later sessions skip the sequence.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTutorial : MonoBehaviour {

	//Declare variables
	public float timeToFadeOut;
	public GameObject TutorialText1;
	public GameObject TutorialText2;
	public GameObject TutorialText3;
	/// <summary>
	/// Seconds of scaled time since the scene started, so the delay stops while the pause menu
	/// holds the time scale at 0.
	/// </summary>
	float waitBeforeShowTut;

	//Called at the beginning
	void Start () {

		if (!PlayerScript.TutorialShown) {
			waitBeforeShowTut = 0;
			// Panel 1 starts inactive and is activated only by Update. Panels 2 and 3 are never
			// activated or deactivated here, so they are shown and hidden by alpha alone.
			TutorialText1.SetActive (false);
			Color TutorialText1ImageColor = TutorialText1.GetComponent<Image> ().color;
			TutorialText1ImageColor.a = 1.0f;
			TutorialText1.GetComponent<Image> ().color = TutorialText1ImageColor;
			Color TutorialText1TextColor = TutorialText1.GetComponentInChildren<Text> ().color;
			TutorialText1TextColor.a = 1.0f;
			TutorialText1.GetComponentInChildren<Text> ().color = TutorialText1TextColor;
			Color TutorialText2ImageColor = TutorialText2.GetComponent<Image> ().color;
			TutorialText2ImageColor.a = 0;
			TutorialText2.GetComponent<Image> ().color = TutorialText2ImageColor;
			Color TutorialText2TextColor = TutorialText2.GetComponentInChildren<Text> ().color;
			TutorialText2TextColor.a = 0;
			TutorialText2.GetComponentInChildren<Text> ().color = TutorialText2TextColor;
			Color TutorialText3ImageColor = TutorialText3.GetComponent<Image> ().color;
			TutorialText3ImageColor.a = 0;
			TutorialText3.GetComponent<Image> ().color = TutorialText3ImageColor;
			Color TutorialText3TextColor = TutorialText3.GetComponentInChildren<Text> ().color;
			TutorialText3TextColor.a = 0;
			TutorialText3.GetComponentInChildren<Text> ().color = TutorialText3TextColor;
		}
		else {
			// With the tutorial already shown, all three panels get color alpha 0, panel 1 is not
			// deactivated, and Update does nothing further.
			Color TutorialText1ImageColor = TutorialText1.GetComponent<Image> ().color;
			TutorialText1ImageColor.a = 0;
			TutorialText1.GetComponent<Image> ().color = TutorialText1ImageColor;
			Color TutorialText1TextColor = TutorialText1.GetComponentInChildren<Text> ().color;
			TutorialText1TextColor.a = 0;
			TutorialText1.GetComponentInChildren<Text> ().color = TutorialText1TextColor;
			Color TutorialText2ImageColor = TutorialText2.GetComponent<Image> ().color;
			TutorialText2ImageColor.a = 0;
			TutorialText2.GetComponent<Image> ().color = TutorialText2ImageColor;
			Color TutorialText2TextColor = TutorialText2.GetComponentInChildren<Text> ().color;
			TutorialText2TextColor.a = 0;
			TutorialText2.GetComponentInChildren<Text> ().color = TutorialText2TextColor;
			Color TutorialText3ImageColor = TutorialText3.GetComponent<Image> ().color;
			TutorialText3ImageColor.a = 0;
			TutorialText3.GetComponent<Image> ().color = TutorialText3ImageColor;
			Color TutorialText3TextColor = TutorialText3.GetComponentInChildren<Text> ().color;
			TutorialText3TextColor.a = 0;
			TutorialText3.GetComponentInChildren<Text> ().color = TutorialText3TextColor;
		}
	}
	
	//Called when frames come
	void Update () {

		if (!PlayerScript.TutorialShown) {
			waitBeforeShowTut += Time.deltaTime;
			if (waitBeforeShowTut > 2) {
				TutorialText1.SetActive (true);
				// timeToFadeOut comes from the inspector and is used up as a countdown; it keeps
				// going below zero, and each later stage is tied to a negative threshold.
				timeToFadeOut -= Time.deltaTime;
				if (timeToFadeOut <= 0) {
					// CrossFadeAlpha tweens the CanvasRenderer alpha rather than Graphic.color,
					// and this branch starts the tween again on every frame it is reached.
					TutorialText1.GetComponent<Image> ().CrossFadeAlpha (0.0f, 0.15f, false);
					TutorialText1.GetComponentInChildren<Text> ().CrossFadeAlpha (0f, 0.15f, false);
					if (timeToFadeOut <= -2) {
						// With timeToFadeOut at 5, panel 1 fades 7 s after the scene starts, panel 2
						// shows at 9 s, fades at 14 s, panel 3 shows at 15 s and fades at 21 s.
						Color TutorialText2ImageColor = TutorialText2.GetComponent<Image> ().color;
						// Writing color alpha 1 on every frame does not undo a later
						// CrossFadeAlpha, because the drawn alpha combines the color alpha with
						// the CanvasRenderer alpha that the fade drives to 0.
						TutorialText2ImageColor.a = 1.0f;
						TutorialText2.GetComponent<Image> ().color = TutorialText2ImageColor;
						Color TutorialText2TextColor = TutorialText2.GetComponentInChildren<Text> ().color;
						TutorialText2TextColor.a = 1.0f;
						TutorialText2.GetComponentInChildren<Text> ().color = TutorialText2TextColor;
						if (timeToFadeOut <= -7) {
							TutorialText2.GetComponent<Image> ().CrossFadeAlpha (0.0f, 0.15f, false);
							TutorialText2.GetComponentInChildren<Text> ().CrossFadeAlpha (0f, 0.15f, false);
						}
						if (timeToFadeOut <= -8) {
							Color TutorialText3ImageColor = TutorialText3.GetComponent<Image> ().color;
							TutorialText3ImageColor.a = 1.0f;
							TutorialText3.GetComponent<Image> ().color = TutorialText3ImageColor;
							Color TutorialText3TextColor = TutorialText3.GetComponentInChildren<Text> ().color;
							TutorialText3TextColor.a = 1.0f;
							TutorialText3.GetComponentInChildren<Text> ().color = TutorialText3TextColor;
							if (timeToFadeOut <= -14) {
								TutorialText3.GetComponent<Image> ().CrossFadeAlpha (0.0f, 0.15f, false);
								TutorialText3.GetComponentInChildren<Text> ().CrossFadeAlpha (0f, 0.15f, false);
								// Once this is set, the outer check in Update fails on every later
								// frame, and the flag reaches disk on GameSaver's next periodic
								// save.
								PlayerScript.TutorialShown = true;
							}
						}
					}
				}
			}
		}
	}
}

using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadingImage : MonoBehaviour {

	//Declare variables
	public float RotationSpeed;
	private float timePast;
	private bool loadScene;

	//Called at the beginning
	void Start () {

		timePast = 0f;
		loadScene = false;
		Cursor.visible = false;
	}
	
	//Called when frames come
	void Update () {

		transform.Rotate (Vector3.forward, RotationSpeed * Time.deltaTime);

		//Skip waiting on key press
		if (Input.GetKeyDown (KeyCode.Space) || Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter)) {
			// Guards against starting the async load twice, from a key press and the 15-second
			// timer.
			if (!loadScene) {
				loadScene = true;
				StartCoroutine (loadLevel ());
			}
		}

		//Load after 15 seconds
		timePast += Time.deltaTime;
		if (timePast > 15f && !loadScene) {
			loadScene = true;
			StartCoroutine (loadLevel ());
		}
	}

	//Load the game scene in the background
	private IEnumerator loadLevel () {

		// Loads the scene at build index 1; the build order must keep the game scene there.
		AsyncOperation async = SceneManager.LoadSceneAsync (1);
		while (!async.isDone) {
			// Yields one frame per check until loading finishes.
			yield return 0;
		}
		Debug.Log ("Loading complete");
	}
}

using UnityEngine;

public class ForegroundAnimation : MonoBehaviour {

	//Declare variables
	public float Speed;
	public static bool AnimationDone;
	private float timePast;

	//Called at the beginning
	void Start () {

		AnimationDone = false;
		timePast = 0f;
	}
	
	//Called when frames come
	void Update () {

		timePast += Time.deltaTime;
		// Moves left for the first 30 seconds, then sets the static flag each frame while standing
		// still.
		if (timePast < 30) {
			transform.Translate (Vector3.left * Time.deltaTime * Speed);
		}
		else{
			transform.Translate (Vector3.zero);
			AnimationDone = true;
		}
	}

	//Called at a fixed time
	void FixedUpdate () {

	}
}

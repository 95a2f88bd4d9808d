using UnityEngine;

public class BackgroundAnimation : MonoBehaviour {
	
	//Declare variables
	public float RotationSpeed;
	public static bool AnimationDone;

	//Called at the beginning
	void Start () {

		// Starts turned 30 degrees about Y so the title background can rotate back toward zero.
		transform.rotation = Quaternion.AngleAxis(30.0f, Vector3.up);
		AnimationDone = false;
	}
	
	//Called when frames come
	void Update () {
	
		// Compares the quaternion's y component, not an angle; it reaches zero as the rotation
		// about Y reaches zero.
		if(transform.rotation.y > 0) {
			transform.Rotate(Vector3.down, RotationSpeed * Time.deltaTime);
		}
		else {
			AnimationDone = true;
		}
	}
}

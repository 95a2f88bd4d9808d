using UnityEngine;

public class FanRotator : MonoBehaviour {

	//Declare variables
	public float RotationSpeed;

	//Called at the beginning
	private void Start () {
	
	}
	
	//Called when frames come
	private void Update () {

		// Scaled by deltaTime so the fan turns RotationSpeed degrees per second about the world-up
		// axis.
		transform.Rotate(Vector3.up, RotationSpeed * Time.deltaTime);
	}
}

using UnityEngine;

//A planted weed: grows while its object is active and gives its yield when harvested
public class WeedGrow : MonoBehaviour {

	//Declare variables
	public float GrowingTime;
	public long Yield;
	public bool GrowingFinished;
	private float timeGrown;

	//Called at the beginning
	void Start () {

		Replant ();
	}

	//Called when frames come
	void Update () {

		//Upgraded lamps make it grow twice as fast
		timeGrown += MarketScript.LampsUpgraded ? Time.deltaTime * 2f : Time.deltaTime;
		if (timeGrown >= GrowingTime)
			GrowingFinished = true;
	}

	//Give the grams grown, doubled by upgraded soil and fertilizer
	public long ReceiveYield () {

		return MarketScript.SoilAndFertilizerUpgraded ? Yield * 2 : Yield;
	}

	//Start growing over
	public void Replant () {

		GrowingFinished = false;
		timeGrown = 0f;
	}
}

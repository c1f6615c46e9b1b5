using UnityEngine;

//Move to a position and stay there
public class KeepObjectOnPosition : MonoBehaviour {

	//Initial Z position
	private float initialZPosition;
	//Switch for Z position
	public bool keepOnZPosition = true;

	// Use this for initialization
	void Start () {
	
		// The Z value is captured once, so whatever moves this object later can change only X and
		// Y while the switch is on.
		initialZPosition = transform.position.z;

	}
	
	// Update is called once per frame
	void Update () {

		//to new position
		Vector3 newPos = transform.position;

		//Set Z position
		if (keepOnZPosition) {
			newPos.z = initialZPosition;
		}
	
		//Move to position
		transform.position = newPos;

	}
}

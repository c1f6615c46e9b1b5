using UnityEngine;
/* <summary>
 *  The game object that this script is attached to will
 *   start with a random rotation around all x,y,z axis.
 * </summary>
 */
public class StartWithRandomRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Random.Range with ints gives whole angles from 0 to 359 degrees about each axis.
        transform.rotation = Quaternion.Euler(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

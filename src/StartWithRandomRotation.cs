using UnityEngine;
/* <summary>
 *  The game object that this script is attached to will
 *   start with a random rotation around all x,y,z axis.
 * </summary>
 */
public class StartWithRandomRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Random.Range with ints gives integers from 0 to 359, used as raw quaternion components
        // rather than angles; Unity normalises the result on assignment.
        transform.rotation = new Quaternion(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360), 1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

/*
 * <summary>
 *  The gameobject that this script is attached to rotates depending on the
 *   rotationVector (e.g. (1,2,3) rotates 1x, 2x, 3x around its local pivot). 
 *   Either from the beginning or when another object with tag player enters its trigger collider. 
 * </summary>
 */
public class BehaviourRotatesAround: MonoBehaviour {

    public bool rotatesFromBeginning;
    public Vector3 rotationVector;
    /// <summary>
    /// Starts inactive unless rotatesFromBeginning is set.
    /// </summary>
    bool isActive;

	private void Start () {
	if (rotatesFromBeginning)
        {
            isActive = true;
        }
	}
	
	private void Update () {
		if(isActive)
        {
            // Unscaled time keeps it spinning while the game is paused at time scale zero.
            transform.Rotate(rotationVector * Time.unscaledDeltaTime);
        }
	}

    public void ActivateContent()
    {
        isActive = true;
    }

    public void DeactivateContent()
    {
        isActive = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            ActivateContent();
        }
    }
}

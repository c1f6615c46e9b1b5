using UnityEngine;

/// <summary>
/// Returns the pendulum to where it hung when the level started; its swing is the physics
/// engine's hinge.
/// </summary>
public class PendulumScript : MonoBehaviour {

    Vector3 startPosition;
    Quaternion startRotation;

	void Start() {
        startPosition = transform.position;
        startRotation = transform.rotation;
	}

    public void resetPendulum()
    {
        transform.position = startPosition;
        transform.rotation = startRotation;
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
    }
}

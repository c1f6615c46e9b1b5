using UnityEngine;
using System.Collections;

/// <summary>
/// A ball that is in play between ActivateBall and DeactivateBall; entering a trigger tagged
/// goalTag while in play puts it in its goal and lets the level check for a win.
/// </summary>
public class BallScript : MonoBehaviour {

    public string goalTag;
    Vector3 startPosition;
    Quaternion startRotation;
    bool startGravity;
    bool isActive = false;
    bool inGoal = false;

	void Start() {
        // Captured once, so resetBall can return the ball to where the level placed it.
        startPosition = transform.position;
        startRotation = transform.rotation;
        startGravity = GetComponent<Rigidbody>().useGravity;
	}

    void OnTriggerEnter(Collider other)
    {
        if (isActive && other.tag == goalTag)
        {
            inGoal = true;
            GameObject.Find("_LevelManagerObject").GetComponent<LevelManager>().checkLevelEnd();
        }
    }

    public void ActivateBall()
    {
        isActive = true;
    }

    public void DeactivateBall()
    {
        isActive = false;
        inGoal = false;
    }

    public bool isInGoal()
    {
        return inGoal;
    }

    public void resetBall()
    {
        DeactivateBall();
        transform.position = startPosition;
        transform.rotation = startRotation;
        GetComponent<Rigidbody>().useGravity = startGravity;
        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
    }
}

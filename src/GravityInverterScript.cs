using UnityEngine;
using System.Collections;

/// <summary>
/// Flipped when a ball tagged ballTag enters its trigger; while flipped, the released balls of that
/// tag have gravity off and fall upwards.
/// </summary>
public class GravityInverterScript : MonoBehaviour {

    public string ballTag;
    bool inverted = false;

	void Update () {
        if (inverted)
        {
            GameObject[] balls = GameObject.FindGameObjectsWithTag(ballTag);
            for (int i = 0; i < balls.Length; i++)
            {
                // Parked balls are triggers and stay where they are.
                if (!balls[i].GetComponent<SphereCollider>().isTrigger)
                {
                    balls[i].GetComponent<Rigidbody>().useGravity = false;
                    balls[i].GetComponent<Rigidbody>().velocity -= Physics.gravity * Time.deltaTime;
                }
            }
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == ballTag)
        {
            inverted = true;
        }
    }

    public bool IsInverted()
    {
        return inverted;
    }

    public void ResetInverter()
    {
        inverted = false;
    }
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Pressed by the first ball that enters it, which hides every switch wall of the level.
/// </summary>
public class SwitchButton : MonoBehaviour {

    bool pressed = false;

    void OnTriggerEnter(Collider other)
    {
        if (!pressed && other.GetComponent<BallScript>() != null)
        {
            pressed = true;
            GameObject[] walls = GameObject.FindGameObjectsWithTag("SwitchWall");
            for (int i = 0; i < walls.Length; i++)
            {
                walls[i].SetActive(false);
            }
        }
    }

    public void ResetSwitch()
    {
        pressed = false;
    }
}

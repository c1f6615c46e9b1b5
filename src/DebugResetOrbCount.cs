/*
 * On start, overwrites the stored Orbs value with 25.
 */
using UnityEngine;

public class DebugResetOrbCount : MonoBehaviour {

	void Start () {
        PlayerPrefs.SetInt("Orbs", 25);
    }

	void Update () {
	}
}

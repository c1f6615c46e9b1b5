using UnityEngine;

/// <summary>
/// Awake runs before Start, so OrbTimer reads a count that already exists on the very first launch.
/// </summary>
public class InitializeOrbCount : MonoBehaviour {
    void Awake()
    {
        if (!PlayerPrefs.HasKey("Orbs"))
        {
            // Applied only once, with the starting stock of 25. Later counts are never
            // overwritten.
            PlayerPrefs.SetInt("Orbs", 25);
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}

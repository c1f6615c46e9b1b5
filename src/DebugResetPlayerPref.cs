/*
 * On start, deletes the stored preference whose key is playerPrefToReset.
 */
using UnityEngine;

public class DebugResetPlayerPref : MonoBehaviour {

    public string playerPrefToReset;

	// Use this for initialization
	void Start () {
        PlayerPrefs.DeleteKey(playerPrefToReset);
	}

	void Update () {
	}
}

/*
 * Initializes ZPlayerPrefs at Start with a fixed string and this device's identifier.
 */
using UnityEngine;

public class InitializeSecurePlayerPrefs : MonoBehaviour
{

	void Start()
	{
		ZPlayerPrefs.Initialize("SECURE_PREFS_PASSWORD", SystemInfo.deviceUniqueIdentifier);
	}
}

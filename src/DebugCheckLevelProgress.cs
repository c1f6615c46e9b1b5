/*
 * Logs each key BC1 through BC81, then the number of those keys whose stored integer exceeds 1;
 * missing keys read as 0.
 */
using UnityEngine;

public class DebugCheckLevelProgress : MonoBehaviour
{
    void Start()
    {
        int counter = 0;
        for (int i = 1; i <= 81; i++)
        {
            string playerPref = "BC" + i;
            Debug.Log(playerPref);
            if (PlayerPrefs.GetInt(playerPref) > 1)
            {
                counter++;
            }
        }
        Debug.Log("Levels completed: " + counter);
    }

    void Update()
    {
    }
}

/*
 * On start, writes 3 to every key from BC fromLevel through BC toLevel, inclusive.
 */
using UnityEngine;

public class DebugGetStars : MonoBehaviour
{
    public int fromLevel;
    public int toLevel;
    void Start()
    {
        for (int i = fromLevel; i <= toLevel; i++) {
            PlayerPrefs.SetInt("BC" + i, 3);
        }
    }

    void Update()
    {
    }
}

using UnityEngine;

/// <summary>
/// A wall that a switch hides until the level is reset.
/// </summary>
public class SwitchWall : MonoBehaviour {

    public void ResetWall()
    {
        gameObject.SetActive(true);
    }
}

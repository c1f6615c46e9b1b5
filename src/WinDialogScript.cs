using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the stars of a won level; starSprites holds one sprite for each star count.
/// </summary>
public class WinDialogScript : MonoBehaviour {

    public Sprite[] starSprites;

    public void SetSprite(int stars)
    {
        GetComponent<Image>().sprite = starSprites[stars];
    }
}

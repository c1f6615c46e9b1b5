using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The play button shows the play sprite while idle and the stop sprite while a round runs.
/// </summary>
public class ButtonPlayScript : MonoBehaviour {

    public Sprite playSprite;
    public Sprite stopSprite;

    public void SetMyTexture(bool play)
    {
        if (play)
        {
            GetComponent<Image>().sprite = playSprite;
        }
        else
        {
            GetComponent<Image>().sprite = stopSprite;
        }
    }
}

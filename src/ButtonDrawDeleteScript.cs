using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The draw/delete button shows the delete sprite while lines are being deleted, else the draw
/// sprite.
/// </summary>
public class ButtonDrawDeleteScript : MonoBehaviour {

    public Sprite drawSprite;
    public Sprite deleteSprite;

    public void SetMyTexture(bool deleting)
    {
        if (deleting)
        {
            GetComponent<Image>().sprite = deleteSprite;
        }
        else
        {
            GetComponent<Image>().sprite = drawSprite;
        }
    }
}

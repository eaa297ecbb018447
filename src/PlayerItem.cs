/*
 * Fills one row of the profile list with a name label and an avatar sprite.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerItem : MonoBehaviour
{
    public TextMeshProUGUI mName;
    public Image mAvatar;

    public void SetName(string name)
    {
        mName.text = name;
    }

    public void SetSprite(Sprite s)
    {
        mAvatar.sprite = s;
    }
}

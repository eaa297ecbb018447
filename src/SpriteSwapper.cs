/*
 * Each SwapSprite call flips an Image between two sprites; m_swapped starts true, so the first
 * call shows disabledSprite and the next shows enabledSprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteSwapper : MonoBehaviour
{
    public Sprite enabledSprite;
    public Sprite disabledSprite;
	
    private Image m_image;
    private bool m_swapped = true;

    public void Awake()
    {
		m_image = GetComponent<Image>();
    }
	
	public void SwapSprite()
	{
        if (m_swapped)
        {
            m_swapped = false;
			m_image.sprite = disabledSprite;
		}
		else
        {
            m_swapped = true;
        m_image.sprite = enabledSprite;
        }
	}

}

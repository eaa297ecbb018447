/*
 * Grid cell button that steps its id through four states, 0 to 3 and back to 0, and shows a sprite
 * for each id. The id steps on press, or when the pointer enters while the left mouse button is
 * held, which lets a drag paint several cells. SetId sets the id from outside and redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonRockGrid : MonoBehaviour
{
    public Image mImgIcon;
    public Sprite mSrc0;
    public Sprite mSrc1;
    public Sprite mSrc2;
    public Sprite mSrc3;
    
    public int mId;

    public void OnPointerEnter() {
        if (Input.GetMouseButton(0)) 
        {
            CycleId();
        }
    }

    public void OnPointerDown() {
        CycleId();
    }

    public void SetId(int id) {
        mId = id;
        UpdateDisplay();
    }

    /// <summary>
    /// The mapping is offset: 0 shows mSrc1, 1 shows mSrc2, 2 shows mSrc3 and 3 shows mSrc0. An id
    /// outside 0 to 3 leaves the sprite unchanged.
    /// </summary>
    public void UpdateDisplay() {
        switch (mId) {
            case 0:
                {
                    mImgIcon.sprite = mSrc1;
                }
                break;

            case 1:
                {
                    mImgIcon.sprite = mSrc2;
                }
                break;

            case 2:
                {
                    mImgIcon.sprite = mSrc3;
                }
                break;

            case 3:
                {
                    mImgIcon.sprite = mSrc0;
                }
                break;
        }
    }

    /// <summary>
    /// Wraps after 3. For example, 3 becomes 4, fails the check and resets to 0.
    /// </summary>
    void CycleId() {
        mId++;
        if (mId > 3) {
            mId = 0;
        }
        UpdateDisplay();
    }

}

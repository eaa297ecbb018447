/*
 * Grid cell that cycles through any number of sprites held in mSprites, indexed by mId. Like the
 * fixed-state buttons, it advances on press, or on pointer entry while the left mouse button is
 * held, and SetId jumps straight to a given index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SymbolChanger : MonoBehaviour
{
    public Toggle mGoldToggle;
    public Toggle mRockToggle;
    public Text mNumSymbols;
    public Image mImgIcon;     
    public Sprite mSpriteX;
    public List<Sprite> mSprites;

    public int mId;

    public void UpdateDisplay() {
        // mId must lie in 0 to Count - 1; SetId passes its argument through unchecked.
        mImgIcon.sprite = mSprites[mId];
    }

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

    public void CycleId() {
        mId++;
        // Wraps at the list size. For example, with 4 sprites, index 3 becomes 4 and resets to 0.
        if (mId >= mSprites.Count)
        {
            mId = 0;
        }
        UpdateDisplay();
    }
}

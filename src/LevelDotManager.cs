/*
 * Collects the LevelDot children of this object, numbers them by their order among those children,
 * and sets each to open with stars, current and highlighted, or closed by comparing its index with
 * the profile's mMaxLevel. Selection runs through SelectDot, which keeps the same unlock limit and
 * reports the chosen dot through mDotSelectedCallback.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelDotManager : MonoBehaviour {

    private List<LevelDot> mDots = new List<LevelDot>();
    private LevelDot mSelected;
    public System.Action<LevelDot> mDotSelectedCallback;

    void Awake() {
        // Children without a LevelDot are skipped, so a dot's index in mDots, which becomes its
        // id, counts dots only.
        for(int i = 0; i < transform.childCount; i++) {
            Transform child = transform.GetChild(i);
            LevelDot dot = child.GetComponent<LevelDot>();
            if(dot == null)
                continue;
            dot.SetDotManager(this);
            mDots.Add(dot);
        }
    }

    void Start() {
        UpdateMapIcons();
    }

    /// <summary>
    /// Refreshed each time the map is enabled so progress made elsewhere shows; Start repeats it on
    /// first activation.
    /// </summary>
    void OnEnable() {
        UpdateMapIcons();
    }

    void UpdateMapIcons() {
        Profile profile = Game.Instance.CurProfile;
        for(int i = 0; i < transform.childCount; i++) {
            Transform child = transform.GetChild(i);
            LevelDot dot = child.GetComponent<LevelDot>();
            if(dot == null)
                continue;
            dot.SetId(mDots.IndexOf(dot));

            // E.g. mMaxLevel 3: dots 0 to 2 open with stars, dot 3 current and highlighted without
            // sound, dots 4 and up closed.
            if(profile.mMaxLevel > dot.mId) {
                dot.SetOpen(profile.GetStars(dot.mId));
            }else if(profile.mMaxLevel == dot.mId) {
                dot.SetMax();
                dot.Highlight(false);
            }else {
                dot.SetClosed();
            }
        }
    }

    public void SelectDot(int id, bool playSound = true) {
        Profile profile = Game.Instance.CurProfile;
        // Ids above mMaxLevel are ignored; an accepted id indexes mDots directly.
        if(profile.mMaxLevel < id)
            return;
        if(mSelected != null) {
            mSelected.UnHighlight();
            // A previously selected dot now beyond the unlock limit is shown closed again.
            if(profile.mMaxLevel < mSelected.mId) {
                mSelected.SetClosed();
            }
        }

        mSelected = mDots[id];
        mSelected.Highlight(playSound);
        if(mDotSelectedCallback != null)
            mDotSelectedCallback(mSelected);
    }

    public LevelDot GetSelectedDot() {
        return mSelected;
    }
}

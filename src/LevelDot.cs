/*
 * Drives one clickable level marker on the map. It shows a localized caption, swaps among open,
 * closed and selected sprites, and lights up to three stars. On hover it places and fills a shared
 * header with the profile's best time, moves and score for that level. Clicks go to the
 * LevelDotManager set through SetDotManager, which decides selection; IsUnlocked reads state back
 * from the current sprite.
 */
using System;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelDot : MonoBehaviour {

    public Sprite mOpen;
    public Sprite mClosed;
    public Sprite mSelected;
    public Sprite mStar;
    public Sprite mStarGray;
    public float mNormalizedVertScroll;
    public int mId;
    public AudioClip mSndSelect;

    [Header("References")]
    public Image mStar1;
    public Image mStar2;
    public Image mStar3;
    public GameObject mGoHeader;

    private Image mImage;
    private TextMeshProUGUI mTxtCaption;
    private LevelDotManager mDotManager;
    private DOTweenAnimation mFlashAnim;

    /// <summary>
    /// Expects an Image and a DOTweenAnimation on this object and a TextMeshProUGUI on its first
    /// child, since the caption is found with GetChild(0).
    /// </summary>
    void Awake() {
        mImage = GetComponent<Image>();
        mTxtCaption = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        mFlashAnim = GetComponent<DOTweenAnimation>();
    }

    public void SetDotManager(LevelDotManager mgr) {
        mDotManager = mgr;
    }

    public void SetId(int id) {
        mId = id;
        // Caption shows the one-based number, e.g. id 4 gives the translated "Level" term followed
        // by 5.
        if(mTxtCaption != null)
            mTxtCaption.text = LocalizationManager.GetTermTranslation("Level") + " " + (mId + 1).ToString();
    }

    public void OnPointerEnter() {
        
        // Dot id 99 places the header 80 units above it instead of 150.
        if(mId == 99) {
            mGoHeader.transform.position = transform.position + new Vector3(0, 80, 0);
        }else {
            mGoHeader.transform.position = transform.position + new Vector3(0, 150, 0);
        }
        Header theHeader = mGoHeader.GetComponent<Header>();
        theHeader.mLevelNum.text = (mId + 1).ToString();

        // The stored time is in seconds and shown as two-digit minutes and seconds, e.g. 125 gives
        // 02:05; whole hours are not displayed.
        TimeSpan theSpan = TimeSpan.FromSeconds(Game.Instance.CurProfile.GetTime(mId));
        theHeader.mTimeNum.text = string.Format("{0:D2}:{1:D2}", theSpan.Minutes, theSpan.Seconds);
        theHeader.mMovesNum.text = Game.Instance.CurProfile.GetMoves(mId).ToString();

        theHeader.mTopScore.text = Helpers.AddCommas(Game.Instance.CurProfile.GetHighScore(mId));

        // Moves mode shows the moves group, timed mode the times group, and any other mode hides
        // both.
        if(Game.Instance.CurProfile.mMode == Profile.MODES.M_MOVES)
            theHeader.ShowMoves();
        else if(Game.Instance.CurProfile.mMode == Profile.MODES.M_TIMED)
            theHeader.ShowTimes();
        else
            theHeader.HideGroups();

        mGoHeader.SetActive(true);
        Flash();

    }

    public void Highlight(bool playSound = true) {
        StopFlash();
        if(mImage != null) {
            mImage.sprite = mSelected;
        }
        if(playSound)
            AudioManager.Instance.PlayOnce(mSndSelect);
        // Selected dots are drawn at 1.5 scale until UnHighlight sets 1 again.
        transform.localScale = new Vector3(1.5f, 1.5f);
    }

    public void UnHighlight() {
        if(mImage != null) {
            mImage.sprite = mOpen;
        }
        transform.localScale = new Vector3(1f, 1f);
    }

    public void OnPointerExit() {
        mGoHeader.SetActive(false);
        StopFlash();
    }

    public void OnPointerClick() {
        mDotManager.SelectDot(mId);
    }

    public void SetOpen(int numStars) {
        // Rewinds the flash tween, grays every star, then lights them cumulatively from the first:
        // numStars 2 lights star 1 and 2, 3 or more lights all three.
        GetComponent<DOTweenAnimation>().DORewind();
        if(mImage != null) {
            mImage.sprite = mOpen;
        }
        mStar1.sprite = mStarGray;
        mStar2.sprite = mStarGray;
        mStar3.sprite = mStarGray;

        if(numStars > 2) {
            mStar3.sprite = mStar;
        }
        if(numStars > 1) {
            mStar2.sprite = mStar;
        }
        if(numStars > 0) {
            mStar1.sprite = mStar;
        }
    }

    public void SetMax() {
        if(mImage != null) {
            mImage.sprite = mOpen;
        }
        mStar1.sprite = mStarGray;
        mStar2.sprite = mStarGray;
        mStar3.sprite = mStarGray;
    }

    public void SetClosed() {
        if(mImage != null) {
            mImage.sprite = mClosed;
        }
        mStar1.sprite = mStarGray;
        mStar2.sprite = mStarGray;
        mStar3.sprite = mStarGray;
    }

    public bool IsUnlocked() {
        // Unlocked state comes from the sprite, so SetOpen, SetMax and Highlight make a dot count
        // as unlocked and SetClosed does not.
        return mImage.sprite == mOpen || mImage.sprite == mSelected;
    }

    void Flash() {
        // A selected dot does not flash on hover.
        if(mImage.sprite != mSelected) {
            mFlashAnim.DOPlay();
        }
    }

    void StopFlash() {
        if(mFlashAnim != null) {
            mFlashAnim.DORewind();
        }
    }
}

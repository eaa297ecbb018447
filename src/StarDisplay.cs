/*
 * Shows a segmented progress bar with three star markers and awards 0 to 3 stars from the section
 * the bar currently sits in. SetThresholds has to run first: it stores the section count and
 * thresholds, places the star images along the bar and labels them as counts or mm:ss times.
 * SetTargetValue turns a section number into a fraction for the ProgressBarPro. Update polls the
 * bar every frame. Only when the rounded section changes does it send a "STARS_AWARD" message with
 * the star count and swap the star sprites. GetStarsLeft answers from the last refreshed section.
 */
using com.ootii.Messages;
using DalriRo.ProgressBar;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StarDisplay : MonoBehaviour
{
    public enum MODES
    {
        M_TIMER,
        M_MOVES,
        M_RELAXED,
    };

    public enum FILL
    {
        F_TOPTOBOTTOM,
        F_BOTTOMTOTOP,
    }

    /// <summary>
    /// Full bar height, split evenly across the sections to place each star marker.
    /// </summary>
    private const int BAR_HEIGHT_PX = 332;
    public Sprite mStar;
    public Sprite mGrayStar;
    public TextMeshPro mLevel1Text;
    public TextMeshPro mLevel2Text;
    public TextMeshPro mLevel3Text;
    public Image mStar1;
    public Image mStar2;
    public Image mStar3;
    public BarViewSizeAnchors mBar;
    private int mTotSections;
    /// <summary>
    /// Last rounded section seen by RefreshStars, also read by GetStarsLeft; it starts at 0.
    /// </summary>
    private float mCurSection;
    private bool mShowTime;
    private ProgressBarPro mProgressBar;
    private float mCurValue;
    /// <summary>
    /// Index 0 holds the three-star threshold, index 1 two stars and index 2 one star.
    /// </summary>
    private int[] mThresholds = new int[3];
    // -----------------------------------------------------------------------------------------------------------------
    private void Awake()
    {
        // Taken from the same GameObject; if it is missing, RefreshStars does nothing.
        mProgressBar = GetComponent<ProgressBarPro>();
    }
    // -----------------------------------------------------------------------------------------------------------------
    void Update()
    {
        RefreshStars();
    }
    // -----------------------------------------------------------------------------------------------------------------
    public void SetTargetValue(int target)
    {
        if (mTotSections == 0)
        {
            return;
        }
        
        // Example: target 5 with 10 sections gives 0.5.
        var percent = (float)target / mTotSections;

        mProgressBar.SetValue(percent);
    }
    // -----------------------------------------------------------------------------------------------------------------
    private void RefreshStars()
    {
        // if the bar doesn't exist, we have nothing to test against
        if (mProgressBar == null)
        {
            return;
        }

        // if there are no sections - then there is nothing to change.
        if (mTotSections == 0)
        {
            return;
        }

        // round the value to the nearest section.
        var value = (int)Math.Round((double)mProgressBar.Value * mTotSections);

        // nothing changed since the last refresh
        if (mCurSection == value)
        {
            return;
        }

        mCurSection = value;

        // Thresholds are tested from the three-star one down, and the first match wins.
        if (value >= mThresholds[0])
        {
            MessageDispatcher.SendMessageData("STARS_AWARD", 3, 0f);
            mStar1.sprite = mStar;
            mStar2.sprite = mStar;
            mStar3.sprite = mStar;
        }
        else if (value >= mThresholds[1])
        {
            MessageDispatcher.SendMessageData("STARS_AWARD", 2, 0f);
            // Star 1 is the first to turn gray and star 3 the last.
            mStar1.sprite = mGrayStar;           
            mStar2.sprite = mStar;
            mStar3.sprite = mStar;
        }
        else if (value >= mThresholds[2])
        {
            MessageDispatcher.SendMessageData("STARS_AWARD", 1, 0f);
            mStar1.sprite = mGrayStar;
            mStar2.sprite = mGrayStar;
            mStar3.sprite = mStar;
        }
        else
        {
            MessageDispatcher.SendMessageData("STARS_AWARD", 0, 0f);
            mStar1.sprite = mGrayStar;
            mStar2.sprite = mGrayStar;
            mStar3.sprite = mGrayStar;
        }
    }
    // -----------------------------------------------------------------------------------------------------------------
    public void SetThresholds(int numSections, int threshold1, int threshold2, int threshold3, bool useAsTime = false)
    {
        mTotSections = numSections;
        // With zero sections the labels and bar are cleared, but the old thresholds and star
        // positions stay; RefreshStars then stops early.
        if (mTotSections == 0)
        {
            mLevel1Text.text = string.Empty;
            mLevel2Text.text = string.Empty;
            mLevel3Text.text = string.Empty;

            mProgressBar.SetValue(0);

            return;
        }

        // divide the bar height by the number of sections
        var viewSectionHeightPx = (float)BAR_HEIGHT_PX / numSections;

        // set the levels on the texts
        mShowTime = useAsTime;

        // postion the starts by the positions - and then set the value and show
        var pos = mStar1.rectTransform.position;
        // Example: 10 sections give 33.2 px each, so threshold 5 puts the star at -166 + 166 - 9 =
        // -9; -166 is half of BAR_HEIGHT_PX.
        mStar1.rectTransform.position = new Vector3(pos.x, -166f + (threshold1 * viewSectionHeightPx) -9, pos.z) ;
        pos = mStar2.rectTransform.position;
        mStar2.rectTransform.position = new Vector3(pos.x, -166f + (threshold2 * viewSectionHeightPx) - 9, pos.z);
        pos = mStar3.rectTransform.position;
        mStar3.rectTransform.position = new Vector3(pos.x, -166f + (threshold3 * viewSectionHeightPx) - 9, pos.z);

        mThresholds[0] = threshold1;
        mThresholds[1] = threshold2;
        mThresholds[2] = threshold3;

        // kind of hacky to do it here - but if it works - it works
        if (mShowTime)
        {
            // Only the minutes and seconds parts are shown, so 3700 seconds reads "01:40".
            var ts = TimeSpan.FromSeconds(threshold1);
            var fmt1 = String.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
            ts = TimeSpan.FromSeconds(threshold2);
            var fmt2 = String.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
            ts = TimeSpan.FromSeconds(threshold3);
            var fmt3 = String.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
            
            mLevel1Text.text = fmt1;
            mLevel2Text.text = fmt2;
            mLevel3Text.text = fmt3;
        }
        else
        {
            mLevel1Text.text = threshold1.ToString();
            mLevel2Text.text = threshold2.ToString();
            mLevel3Text.text = threshold3.ToString();
        }
    }
    // -----------------------------------------------------------------------------------------------------------------
    public void SetFillDirection(FILL type)
    {
        // Any value other than bottom-to-top falls through to top-to-bottom.
        if (type == FILL.F_BOTTOMTOTOP)
        {
            mBar.SetFillType(BarViewSizeAnchors.FillType.BottomToTop);
        }
        else
        {
            mBar.SetFillType(BarViewSizeAnchors.FillType.TopToBottom);
        }
    }
    // -----------------------------------------------------------------------------------------------------------------
    public int GetStarsLeft()
    {
        // Uses the section stored by the last RefreshStars, not the live bar value.
        if (mCurSection >= mThresholds[0])
        {
            return 3;
        }
        else if (mCurSection >= mThresholds[1])
        {
            return 2;
        }
        else if (mCurSection >= mThresholds[2])
        {
            return 1;
        }

        return 0;
    }
}

/*
 * Animates a TextMeshPro number from its current value toward a target over a fixed time, after an
 * optional delay. RollTo starts a roll and picks the up or down timing and the delay. Update
 * counts the delay down, then advances time and rewrites the text only when the whole number shown
 * changes. SetValue jumps straight to a number.
 */
using UnityEngine;
using TMPro;

public class TickerText : MonoBehaviour
{
    public float mTimeToRollDown = 0.17f;
    public float mTimeToRollUp = 0.25f;

    public bool mUseCommas = false;
    public string mPrefix, mSuffix;

    public float mTarget;
    public float mCurTime;
    public float mDelay;

    public TextMeshProUGUI mCtlText;

    float mCurrent;

    float mStart;
    float mDelayTimer;

    /// <summary>
    /// Stays zero until the first RollTo, so Update returns early and never divides by it.
    /// </summary>
    float mTimeToRoll;

    void Awake()
    {
        if(mCtlText == null)
        {
            mCtlText = GetComponent<TextMeshProUGUI>();
        }
    }

    void Update()
    {
        if(mDelayTimer > 0)
        {
            mDelayTimer -= Time.deltaTime;
            if (mDelayTimer <= 0)
            {
                mDelayTimer = 0;
            }
            return;
        }

        if (mCurTime >= mTimeToRoll)
        {
            return;
        }

        mCurTime += Time.deltaTime;
        if(mCurTime > mTimeToRoll)
        {
            mCurTime = mTimeToRoll;
        }

        // Truncated linear step: rolling from 0 to 100 over 0.25 s shows 40 at 0.1 s.
        int disp = (int)Mathf.Lerp(mStart, mTarget, mCurTime / mTimeToRoll);
        if((int)mCurrent != disp)
        {
            mCurrent = disp;
            UpdateTextDisplay(mCurrent);
        }
    }

    public void RollTo(int target, int start =-1, float delayOverride = -1)
    {
        if(start >= 0)
        {
            mCurrent = start;
        }
        // Skips a roll that already sits at its target, leaving the delay and timer untouched.
        if(mTarget == target && mCurrent == target)
        {
            return;
        }
        mCurTime = 0;
        mStart = mCurrent;
        mTarget = target;

        if(delayOverride > 0)
        {
            mDelayTimer = delayOverride;
        }
        else
        {
            mDelayTimer = mDelay;
        }

        // Rising or equal values use the up time, and falling ones use the down time.
        if(mStart <= mTarget)
        {
            mTimeToRoll = mTimeToRollUp;
        }
        else
        {
            mTimeToRoll = mTimeToRollDown;
        }
        UpdateTextDisplay(mCurrent);
    }
    public void SetValue(int target)
    {
        mStart = target;
        mCurrent = target;
        mTarget = target;
        UpdateTextDisplay(mCurrent);
    }

    void UpdateTextDisplay(float value)
    {
        if(mCtlText != null)
        {
            // N0 adds digit grouping and drops decimals, so 12345 shows as 12,345 in a culture
            // that groups with commas.
            mCtlText.text = mPrefix + value.ToString("N0") + mSuffix;
        }
    }
}

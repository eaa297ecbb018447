/*
 * Runs the level-map screen. It shows a profile summary, lets the player pick a level dot and a
 * play mode, and starts the chosen level. Awake syncs the mode toggles, subscribes to dot
 * selection and to "PROFILE_UPDATED", and starts a 4-second scroll animation. Activate then
 * refreshes the toggles and the summary, and re-selects the profile's highest level unless the
 * player is returning from the spinning wheel. Update drives the scroll from mInitPos toward the
 * selected dot. OnPlay uses mSelected so that only one level start can happen per activation.
 */
using com.ootii.Messages;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class MenuMap : MenuBase
{
    public Camera mMainCamera;
    public static void SetScroll(bool flag)
    {
        mStartScroll = flag;
    }

    /// <summary>
    /// Static, so its value is shared by every MenuMap instance and survives menu switches.
    /// </summary>
    private static bool mStartScroll = true;

    public TextMeshProUGUI mName;
    public TextMeshProUGUI mStars;
    public TextMeshProUGUI mGold;
    public TextMeshProUGUI mLevel;

    public LevelDotManager mDotManager;
    public MapScroller mMapScroller;
    public TextMeshProUGUI mTxtLevelName;
    public GameObject mBtnSpinner;
    public TextMeshProUGUI mTxtSpinButton;
    public Toggle mTglTimed;
    public Toggle mTglMoves;
    public Toggle mTglRelaxed;
    public ScrollRect mScrollRect;

    public float mTimeToScroll;

    public GameObject mLeaderboards;
    public GameObject mBtnLeaderboards;

    /// <summary>
    /// Maps normalized scroll time (0 to 1) to the interpolation factor that Update passes to
    /// Mathf.Lerp.
    /// </summary>
    public AnimationCurve mScrollingCurve = new AnimationCurve();

    /// <summary>
    /// Start point of the scroll lerp in Update; Awake sets it to 1.0, the top of the ScrollRect.
    /// </summary>
    private float mInitPos;
    /// <summary>
    /// Set by OnSpinWheel so that the next Activate keeps the current dot instead of jumping to the
    /// highest level; Activate clears it after checking.
    /// </summary>
    private bool mFromSpinner;
    /// <summary>
    /// One-based level number of the selected dot, passed to the leaderboard; it stays 0 until the
    /// first DotSelected callback.
    /// </summary>
    private int mLevelId;

    public TextMeshProUGUI mTxtMode;
    public Transform mMapTransform;

    protected override void Awake()
    {
        base.Awake();

        // RefreshUi does nothing while mGame is null, so Activate calls it again to sync the
        // toggles.
        RefreshUi();

        // Register dot  call back
        mDotManager.mDotSelectedCallback += DotSelected;

        // Puts the view at the top and sets mTimeToScroll to 0, which makes Update run the
        // 4-second scroll from this position.
        mScrollRect.verticalNormalizedPosition = 1.0f;
        mInitPos = 1.0f;
        mTimeToScroll = 0.0f;

        // Register profile update
        MessageDispatcher.AddListener("PROFILE_UPDATED", OnProfileUpdated);
    }

    protected void OnProfileUpdated(IMessage msg)
    {
        UpdateProfile();
    }

    protected void OnDestroy()
    {
        // Remove the call back
        mDotManager.mDotSelectedCallback -= DotSelected;
    }

    public UnityEvent mOnMapReady;

    private void DotSelected(LevelDot dot)
    {
        // Dot ids are zero-based, so a dot with mId 4 shows "Level 5" and sets mLevelId to 5.
        mTxtLevelName.text = LocalizationManager.GetTermTranslation("Level") + " " + (dot.mId + 1);
        mLevelId = dot.mId + 1;
    }

    // This is incase animation finishes earlier than the scroller
    private void Update()
    {
        if (IsActive() && Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }

        if (IsActive())
        {
            float duration = 4.0f;

            // While mTimeToScroll is under 4 seconds, this block overrides the scroll position
            // every frame; afterwards the ScrollRect is left to the user.
            if (mTimeToScroll < duration)
            {
                mTimeToScroll += Time.deltaTime;

                if (mTimeToScroll > duration)
                {
                    // The clamp makes the last animated frame evaluate the curve at exactly 1.0,
                    // so the view lands on the dot's scroll value. For example, at 1 second the
                    // curve is read at 0.25.
                    mTimeToScroll = duration;
                }

                // The target is read every frame, so selecting a different dot during the
                // animation redirects it.
                mScrollRect.verticalNormalizedPosition = Mathf.Lerp(mInitPos, mDotManager.GetSelectedDot().mNormalizedVertScroll, mScrollingCurve.Evaluate(mTimeToScroll / duration));
            }
        }
    }

    public void UpdateProfile()
    {
        // Refresh profile
        mName.text = mGame.CurProfile.mProfName;

        int totStars = 0;

        // Sums stars over a fixed 100 levels; at 3 stars each this gives the 300 in the
        // denominator, e.g. "125/300".
        for(int i = 0; i < 100; ++i)
        {
            totStars += mGame.CurProfile.GetStars(i);
        }

        mStars.text = Helpers.AddCommas(totStars) + "/" + (100 * 3);
        
        // Gold
        if (mGame.CurProfile.mGold == 0)
        {
            mGold.text = "0";
        }                
        else
        {
            mGold.text = Helpers.AddCommas(mGame.CurProfile.mGold);
        }
        
        // Shows one more than GetMaxLevel, matching the one-based numbering used for dots.
        mLevel.text = "" + (mGame.CurProfile.GetMaxLevel() + 1);

        mTxtSpinButton.text = "" + mGame.CurProfile.GetSpins();
    }

    public override void Activate()
    {
        base.Activate();

        // Re-arms OnPlay, which ignores presses once a level has been started.
        mSelected = false;

        RefreshUi();

        // Returning from the spinner keeps the player's selection; otherwise the highest level
        // reached is selected again.
        if (!mFromSpinner)
        {
            mDotManager.SelectDot(mGame.CurProfile.GetMaxLevel(), false);
        }
        mFromSpinner = false;

        UpdateProfile();

        // The spinner button is visible only when the game reports spins available.
        if (mGame.HasSpins())
        {
            mBtnSpinner.SetActive(true);
        }
        else
        {
            mBtnSpinner.SetActive(false);
        }
    }

    public void OnLoadLevel(LevelDot dot)
    {        
    }

    public void OnStore()
    {
        AudioManager.Instance.PlayButtonClick();
        MenuManager.FadeToMenu("MenuStore", null);
    }

    public void OnBack()
    {
        AudioManager.Instance.PlayButtonClick();
        MenuManager.FadeToMenu("MenuMain", null);
    }

    private bool mSelected = false;

    public void OnPlay()
    {
        LevelDot dot = mDotManager.GetSelectedDot();

        // Once a level has started, further presses are ignored until the next Activate.
        if (mSelected)
        {
            return;
        }

        // A locked dot plays the error sound without setting mSelected, so the player can still
        // pick another dot.
        if (!dot.IsUnlocked())
        {
            AudioManager.Instance.PlayError();
            return;
        }

        mSelected = true;

        AudioManager.Instance.PlayButtonClick();

        mGame.SetLevel(dot.mId);
        MusicManager.Instance.CrossFadeTo(mGame.GetLevelMusic());
        // The fade callback sends "GAME_ON" and then "GAME_START", after MenuHUD has been faded
        // in.
        MenuManager.FadeToMenu("MenuHUD", () => { MessageDispatcher.SendMessage("GAME_ON", 0);
            MessageDispatcher.SendMessage("GAME_START", 0); });
    }

    private void RefreshUi()
    {
        if(mGame == null)
        {
            return;
        }

        // Exactly one toggle ends up on; any mode other than timed or moves shows as relaxed.
        if(mGame.CurProfile.mMode == Profile.MODES.M_TIMED)
        {
            mTglMoves.isOn = false;
            mTglRelaxed.isOn = false;
            mTglTimed.isOn = true;
        }
        else if(mGame.CurProfile.mMode == Profile.MODES.M_MOVES)
        {
            mTglRelaxed.isOn = false;
            mTglTimed.isOn = false;
            mTglMoves.isOn = true;
        }
        else
        {
            mTglTimed.isOn = false;
            mTglMoves.isOn = false;
            mTglRelaxed.isOn = true;
        }

        if (mGame.IsLeaderboardAllowed())
        {
            mBtnLeaderboards.SetActive(true);
        }
        else
        {
            mBtnLeaderboards.SetActive(false);
        }
    }

    public void OnBakery()
    {
        AudioManager.Instance.PlayButtonClick();
        MenuManager.FadeToMenu("MenuBakery", null);
    }    

    /// <summary>
    /// The flag is not read; every call sets the profile mode outright. The same applies to OnMoves
    /// and OnRelaxed.
    /// </summary>
    public void OnTimed(bool flag)
    {        
        mGame.CurProfile.mMode = Profile.MODES.M_TIMED;
    }

    public void OnMoves(bool flag)
    {
        mGame.CurProfile.mMode = Profile.MODES.M_MOVES;
    }

    public void OnRelaxed(bool flag)
    {
        mGame.CurProfile.mMode = Profile.MODES.M_RELAXED;
    }

    public void OnSpinWheel()
    {
        // Must be set before the push so that Activate on return skips re-selecting the highest
        // level.
        mFromSpinner = true;
        MenuManager.PushMenu("MenuSpinningWheel");
    }

    public void OnLeaderboards()
    {
        mLeaderboards.GetComponent<Leaderboard>().Show(mLevelId);
    }
}

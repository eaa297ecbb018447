/*
 * Drives the in-game heads-up display. When the GAME_START message arrives, it resets the gold and
 * score tickers, picks the avatar and sets the star thresholds. It also shows only the objectives
 * the level requires and only the power-up buttons the profile owns, then opens a tutorial page
 * (levels 0 and 1) or runs the ready/start countdown. Every frame Update copies the game's time or
 * moves left, gold, score, objective counts and power-up meters into the widgets. Gameplay input
 * is gated through Globals.AllowInput, which the countdown, quit dialog, pause menu and Deactivate
 * switch off and on.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using com.ootii.Messages;
using DG.Tweening;
using TMPro;

public class MenuHud : MenuBase
{
    /// <summary>
    /// Shop item ids for the two tiers of each power-up. OnGameStarted checks them with HasItem to
    /// decide which buttons appear and which tier label each button shows.
    /// </summary>
    const int mIdSingleI = 11;
    const int mIdHammerI = 12;
    const int mIdKeyI = 13;
    const int mIdRandomI = 14;
    const int mIdSingleII = 15;
    const int mIdHammerII = 16;
    const int mIdKeyII = 17;
    const int mIdRandomII = 18;

    public AudioClip mSndReady;
    public AudioClip mSndStart;
    public GameObject mButtonGrid;
    public TickerText mTxtGoldValue;
    public TickerText mTxtScoreValue;
    public TextMeshProUGUI mTxtName;
    public TextMeshProUGUI mTxtLevel;
    public TextMeshProUGUI mTxtMode;
    public TextMeshProUGUI mTxtModeValue;
    public StarDisplay mStarDisplay;
    public Image mImgAvatar;
    /// <summary>
    /// Indexed directly by the profile's avatar id in OnGameStarted, which only does so for ids 0
    /// to 38.
    /// </summary>
    public System.Collections.Generic.List<Sprite> mAvatars;
    public TextMeshProUGUI mDebugLevel;
    public GameObject mPaused;

    [Header("Tutorial")]
    public GameObject mTutorialPage1;
    public GameObject mTutorialPage2;
    public GameObject mTutorialPage3;
    public GameObject mTutorialPage4;
    public GameObject mTutorialPage5;

    [Header("Start Sequence")]
    public GameObject mGoRoot;
    public GameObject mGoReady;
    public GameObject mGoStart;

    [Header("Objectives")]
    public TextMeshProUGUI mTxtGoldTiles;
    public TextMeshProUGUI mTxtRocks;
    public TextMeshProUGUI mTxtGoldSkulls;
    public TextMeshProUGUI mTxtSymbols;
            
    public Image mImgGoldTiles;
    public Image mImgRocks;
    public Image mImgGoldSkulls;
    public Image mImgSymbols;

    [Header("Bonuses")]
    public GameObject mBtnSingle;
    public GameObject mBtnWeb;
    public GameObject mBtnRock;
    public GameObject mBtnBolt;

    public GameObject mBtnSingleFull;
    public GameObject mBtnWebFull;
    public GameObject mBtnRockFull;
    public GameObject mBtnBoltFull;

    public Image mImgSingle;
    public Image mImgWeb;
    public Image mImgRock;
    public Image mImgBolt;

    public TextMeshProUGUI mSingleVersion;
    public TextMeshProUGUI mKeyVersion;
    public TextMeshProUGUI mHammerVersion;
    public TextMeshProUGUI mRandomVersion;

    public GameObject mBigCombo;
    public TextMeshProUGUI mTxtBigCombo;

    int mTotSections = 0;
    int mCurSection = 0;

    float mTimer = 3f;

    //-------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake ();

        // Registered here and removed in OnDestroy with the same arguments. GAME_START drives
        // OnGameStarted, including the GAME_START that OnRestart sends.
        MessageDispatcher.AddListener("GAME_START", OnGameStarted, true);
        MessageDispatcher.AddListener("BIG_COMBO", OnBigCombo, true);
    }

    //-------------------------------------------------------------------------
    public override void Activate()
    {
        base.Activate ();

        mTxtName.text = mGame.GetProfile().mProfName;
        
        
        // Level ids are zero-based, so id 0 is shown as Level 1.
        mTxtLevel.text = I2.Loc.LocalizationManager.GetTermTranslation("Level") + " " + (mGame.GetLevelId() + 1);
        mTxtMode.text = string.Empty;
        mTxtModeValue.text = string.Empty;

        // Only the caption is set here; the live value in mTxtModeValue is written every frame by
        // Update.
        if (mGame.CurProfile.mMode == Profile.MODES.M_TIMED)
        {
            mTxtMode.text = I2.Loc.LocalizationManager.GetTermTranslation("Time Left");
        }
        else if (mGame.CurProfile.mMode == Profile.MODES.M_MOVES)
        {
            mTxtMode.text = I2.Loc.LocalizationManager.GetTermTranslation("Moves Left");
        }
        else
        {
            mTxtMode.text = string.Empty;
        }
    }

    //---------------------------------------------------------------
    public override void Deactivate()
    {
        base.Deactivate();
        // Leaving the HUD disables gameplay input until something turns it back on, such as the
        // end of CoStartSequence.
        Globals.AllowInput = false;
    }

    //-------------------------------------------------------------------------
    void OnDestroy()
    {
        MessageDispatcher.RemoveListener("GAME_START", OnGameStarted, true);
        MessageDispatcher.RemoveListener("BIG_COMBO", OnBigCombo, true);
    }

    //-------------------------------------------------------------------------
    void OnBigCombo( IMessage msg)
    {
        SteamAchievements.BigCombo();

        // Random.Range with int arguments excludes the upper bound, so rand is 0 to 3 and exactly
        // one case always matches.
        int rand = Random.Range(0, 4);

        switch( rand)
        {
            case 0: mTxtBigCombo.text = I2.Loc.LocalizationManager.GetTermTranslation("ScoreBig1"); break;
            case 1: mTxtBigCombo.text = I2.Loc.LocalizationManager.GetTermTranslation("ScoreBig2"); break;
            case 2: mTxtBigCombo.text = I2.Loc.LocalizationManager.GetTermTranslation("ScoreBig3"); break;
            case 3: mTxtBigCombo.text = I2.Loc.LocalizationManager.GetTermTranslation("ScoreBig4"); break;
        }

        mBigCombo.SetActive(true);
    }
    //-------------------------------------------------------------------------
    void OnGameStarted( IMessage msg )
    {
        // Input stays off until CoStartSequence finishes. On levels 0 and 1 that countdown only
        // starts once the last tutorial page is closed.
        Globals.AllowInput = false;

        mTxtGoldValue.SetValue( 0);
        mTxtScoreValue.SetValue( 0);

        int avatarid = mGame.CurProfile.mAvatarId;

        // Ids outside 0 to 38 leave whatever avatar sprite was already set.
        if( avatarid >= 0 && avatarid <= 38)
        {
            mImgAvatar.sprite = mAvatars[mGame.CurProfile.mAvatarId];
        }

        // The star thresholds depend on the level's time limit or move budget, which are read here
        // at level start.
        SetupStarDisplay();

        mGoRoot.SetActive(true);

        // Each objective row (text plus icon) is shown only when the level requires a non-zero
        // count of it. The activeSelf checks make SetActive run only when the state actually
        // changes.
        if ( mGame.GetReqGoldTiles() == 0)
        {
            if ( mTxtGoldTiles.gameObject.activeSelf)
            {
                mTxtGoldTiles.gameObject.SetActive(false);
            }

            if ( mImgGoldTiles.gameObject.activeSelf)
            {
                mImgGoldTiles.gameObject.SetActive(false);
            }
        }
        else
        {
            if (  mTxtGoldTiles.gameObject.activeSelf == false)
            {
                mTxtGoldTiles.gameObject.SetActive( true);
            }

            if (  mImgGoldTiles.gameObject.activeSelf == false)
            {
                mImgGoldTiles.gameObject.SetActive( true);
            }
        }

        if ( mGame.GetReqRocks() == 0)
        {
            if ( mTxtRocks.gameObject.activeSelf)
            {
                mTxtRocks.gameObject.SetActive(false);
            }

            if ( mImgRocks.gameObject.activeSelf)
            {
                mImgRocks.gameObject.SetActive(false);
            }
        }
        else
        {
            if (  mTxtRocks.gameObject.activeSelf == false)
            {
                mTxtRocks.gameObject.SetActive( true);
            }

            if (  mImgRocks.gameObject.activeSelf == false)
            {
                mImgRocks.gameObject.SetActive( true);
            }
        }
            
        if ( mGame.GetReqGoldSkulls() == 0)
        {
            if ( mTxtGoldSkulls.gameObject.activeSelf)
            {
                mTxtGoldSkulls.gameObject.SetActive(false);
            }

            if ( mImgGoldSkulls.gameObject.activeSelf)
            {
                mImgGoldSkulls.gameObject.SetActive(false);
            }
        } 
        else
        {
            if (  mTxtGoldSkulls.gameObject.activeSelf == false)
            {
                mTxtGoldSkulls.gameObject.SetActive( true);
            }

            if (  mImgGoldSkulls.gameObject.activeSelf == false)
            {
                mImgGoldSkulls.gameObject.SetActive( true);
            }
        }
            
        if ( mGame.GetReqSymbols() == 0)
        {
            if ( mTxtSymbols.gameObject.activeSelf)
            {
                mTxtSymbols.gameObject.SetActive(false);
            }

            if ( mImgSymbols.gameObject.activeSelf)
            {
                mImgSymbols.gameObject.SetActive(false);
            }
        } 
        else
        {
            // The symbol objective also swaps its icon to the symbol this level asks for.
            mImgSymbols.sprite = SymbolManager.Instance.GetSprite( mGame.GetReqSymbolId());

            if (  mTxtSymbols.gameObject.activeSelf == false)
            {
                mTxtSymbols.gameObject.SetActive( true);
            }

            if (  mImgSymbols.gameObject.activeSelf == false)
            {
                mImgSymbols.gameObject.SetActive( true);
            }
        }

        // A power-up button appears if either tier of its item is owned.
        if( mGame.CurProfile.HasItem(mIdSingleI) || mGame.CurProfile.HasItem(mIdSingleII))
        {   mBtnSingle.SetActive(true); }
        else
        {   mBtnSingle.SetActive(false); }

        if( mGame.CurProfile.HasItem(mIdKeyI) || mGame.CurProfile.HasItem(mIdKeyII))
        {   mBtnWeb.SetActive(true); }
        else
        {   mBtnWeb.SetActive(false); }

        if( mGame.CurProfile.HasItem(mIdHammerI) || mGame.CurProfile.HasItem(mIdHammerII))
        {   mBtnRock.SetActive(true); }
        else
        {   mBtnRock.SetActive(false); }

        if( mGame.CurProfile.HasItem(mIdRandomI) || mGame.CurProfile.HasItem(mIdRandomII))
        {   mBtnBolt.SetActive(true); }
        else
        {   mBtnBolt.SetActive(false); }

        if( mGame.CurProfile.HasItem(mIdSingleII) )
        {   mSingleVersion.text = "2"; }
        else
        {   mSingleVersion.text = "1"; }

        if( mGame.CurProfile.HasItem(mIdKeyII) )
        {   mKeyVersion.text = "2"; }
        else
        {   mKeyVersion.text = "1"; }

        if( mGame.CurProfile.HasItem(mIdHammerII) )
        {   mHammerVersion.text = "2"; }
        else
        {   mHammerVersion.text = "1"; }

        if( mGame.CurProfile.HasItem(mIdRandomII) )
        {   mRandomVersion.text = "2"; }
        else
        {   mRandomVersion.text = "1"; }

        // The pause overlay and every tutorial page are hidden first, so a restart never leaves
        // one from the previous run on screen.
        mPaused.SetActive(false);
        mTutorialPage1.SetActive(false);
        mTutorialPage2.SetActive(false);
        mTutorialPage3.SetActive(false);
        mTutorialPage4.SetActive(false);
        mTutorialPage5.SetActive(false);

        // Level 0 opens page 1, then page 3, then the countdown. Level 1 opens page 2, then 4,
        // then 5, then the countdown. All other levels start the countdown at once.
        if (  mGame.GetLevelId() == 0)
        {
            mTutorialPage1.SetActive(true);
        }
        else if( mGame.GetLevelId() == 1 )
        {
            mTutorialPage2.SetActive(true);
        }
        else
        {
            StartCoroutine( CoStartSequence());
        }
    }

    //---------------------------------------------------------
    void SetupStarDisplay()
    {
        // Splits the level's budget into star thresholds at 72%, 40% and a floor. Timed example: a
        // 120 s limit gives 120, 86, 48, 0 after truncation, with the last argument true. Moves
        // example: 30 moves gives 30, 21, 12, 3, with false.
        if (mGame.CurProfile.mMode == Profile.MODES.M_TIMED)
        {
            mTxtMode.text = I2.Loc.LocalizationManager.GetTermTranslation("Time Left");

            float max = mGame.GetTimeLimit();
            float two = max * 0.72f;
            float one = max * 0.4f;
            float zero = max * 0.0f;

            mStarDisplay.SetThresholds( (int)max, (int)two, (int)one, (int)zero, true);
            mStarDisplay.gameObject.SetActive( true );

        }
        
        else if (mGame.CurProfile.mMode == Profile.MODES.M_MOVES)
        {
            mTxtMode.text = I2.Loc.LocalizationManager.GetTermTranslation("Moves Left");
      
            int max = mGame.GetLevelMoves();
            int two = (int)(max * 0.72f);
            int one = (int)(max * 0.4f);
            int zero = (int)(max * 0.10f);

            mStarDisplay.SetThresholds( mGame.GetLevelMoves(), two, one, zero, false);
            mStarDisplay.gameObject.SetActive( true);
        }
        else
        {
            mTxtMode.text = string.Empty;
            mStarDisplay.SetThresholds( 0, 0, 0, 0, false);
            mStarDisplay.gameObject.SetActive( false);
        }
    }

    //---------------------------------------------------------
    IEnumerator CoStartSequence()
    {
        // Keeps input blocked during the ready cue, waits 3 seconds, then plays the start cue,
        // shows the start graphic and unlocks input. The shown code only switches mGoReady and
        // mGoStart on.
        Globals.AllowInput = false;

        mGoReady.SetActive(true);
        AudioManager.Instance.PlayOnce( mSndReady);
        yield return new WaitForSeconds(3f);
        AudioManager.Instance.PlayOnce( mSndStart);
        mGoStart.SetActive(true);

        Globals.AllowInput = true;
    }

    //---------------------------------------------------------
    void Update()
    {
        // With no profile there is no game to mirror, so the HUD skips the frame.
        if( mGame.CurProfile == null)
        {
            return;
        }

        // While paused, any key hides the overlay and resumes the game. The return skips every
        // other HUD update for that frame, including the frame that resumes.
        if ( mGame.IsPaused())
        {
            if (Input.anyKey )
            {   
                mPaused.SetActive(false);
                mGame.Resume();
            }
            return;
        }

        if (mGame.CurProfile.mMode == Profile.MODES.M_TIMED)
        {

                // Remaining seconds are clamped at 0 and printed as minutes and seconds; for
                // example 75.5 s becomes a TimeSpan of 1 min 15 s and prints 01:15.
                float timeLeft = mGame.GetTimeLimit() - mGame.GetTimeUsed();

                if (timeLeft < 0)
                {
                    timeLeft = 0;
                }

                System.TimeSpan t = System.TimeSpan.FromSeconds(timeLeft);
                mTxtModeValue.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds );

        }
        
        else if (mGame.CurProfile.mMode == Profile.MODES.M_MOVES)
        {
            // Moves left is the level's move budget minus the moves made so far.
            int movesLeft = mGame.GetLevelMoves() - mGame.GetMoves();
            mTxtModeValue.text = movesLeft.ToString();
        }
        else
        {
            mTxtModeValue.text = I2.Loc.LocalizationManager.GetTermTranslation("Relaxed");
        }

        // The gold counter shows tiles plus coins as one sum. RollTo is called only when that sum
        // differs from the ticker's current target, not every frame.
        if (mTxtGoldValue.mTarget != (mGame.GetGoldTiles() + mGame.GetGoldCoins()))
        {
            mTxtGoldValue.RollTo(mGame.GetGoldTiles() + mGame.GetGoldCoins());
        }

        if (mTxtScoreValue.mTarget != mGame.GetScore())
        {
            mTxtScoreValue.RollTo(mGame.GetScore());
        }
        
        // The star display follows the same remaining time or moves as the text, clamped at 0 and
        // truncated to int.
        if (mGame.CurProfile.mMode == Profile.MODES.M_TIMED)
        {
            float timeLeft = mGame.GetTimeLimit() - mGame.GetTimeUsed();

            if (timeLeft < 0)
            {
                timeLeft = 0;
            }

            mStarDisplay.SetTargetValue((int)timeLeft);
        }
        else if (mGame.CurProfile.mMode == Profile.MODES.M_MOVES)
        {
            int movesLeft = mGame.GetLevelMoves() - mGame.GetMoves();
            
            if (movesLeft < 0)
            {
                movesLeft = 0;
            }

            mStarDisplay.SetTargetValue( movesLeft );
        }

        // Required counts are rewritten every frame, whether or not their rows are visible.
        mTxtGoldTiles.text = mGame.GetReqGoldTiles().ToString();
        mTxtRocks.text = mGame.GetReqRocks().ToString();
        mTxtGoldSkulls.text = mGame.GetReqGoldSkulls().ToString();
        mTxtSymbols.text = mGame.GetReqSymbols().ToString();

        // Each meter eases toward the game's value by a fraction deltaTime*10 of the remaining gap
        // per frame. At 60 fps that is about 17% of the gap each frame.
        mImgSingle.fillAmount = Mathf.Lerp( mImgSingle.fillAmount, mGame.GetPixieValue( (int)PowerupCursor.TYPE.T_SINGLE ), Time.deltaTime * 10);
        mImgWeb.fillAmount = Mathf.Lerp( mImgWeb.fillAmount, mGame.GetPixieValue( (int)PowerupCursor.TYPE.T_WEB ), Time.deltaTime * 10);
        mImgRock.fillAmount = Mathf.Lerp( mImgRock.fillAmount, mGame.GetPixieValue( (int)PowerupCursor.TYPE.T_ROCK ), Time.deltaTime * 10);
        mImgBolt.fillAmount = Mathf.Lerp( mImgBolt.fillAmount, mGame.GetPixieValue( (int)PowerupCursor.TYPE.T_RANDOM ), Time.deltaTime * 10);

        // Full-state buttons are toggled from the eased fill, so they appear once the bar itself
        // reaches 1, which can be a few frames after the game value does.
        UpdateVisibiltyHud();

    }

    //---------------------------------------------------------
    void UpdateVisibiltyHud()
    {
        // For each of the four meters, the matching Full object is active exactly when its fill is
        // at least 1. activeSelf is checked so SetActive runs only on a change.
        if( mImgSingle.fillAmount >= 1.0f)
        {   if( mBtnSingleFull.activeSelf == false)
            {   mBtnSingleFull.SetActive(true);        }
        }
        else
        {   if( mBtnSingleFull.activeSelf == true)
            {   mBtnSingleFull.SetActive(false);        }
        }

        if( mImgWeb.fillAmount >= 1.0f)
        {   if( mBtnWebFull.activeSelf == false)
            {   mBtnWebFull.SetActive(true);        }
        }
        else
        {   if( mBtnWebFull.activeSelf == true)
            {   mBtnWebFull.SetActive(false);        }
        }

        if( mImgRock.fillAmount >= 1.0f)
        {   if( mBtnRockFull.activeSelf == false)
            {   mBtnRockFull.SetActive(true);        }
        }
        else
        {   if( mBtnRockFull.activeSelf == true)
            {   mBtnRockFull.SetActive(false);        }
        }

        if( mImgBolt.fillAmount >= 1.0f)
        {   if( mBtnBoltFull.activeSelf == false)
            {   mBtnBoltFull.SetActive(true);        }
        }
        else
        {   if( mBtnBoltFull.activeSelf == true)
            {   mBtnBoltFull.SetActive(false);        }
        }
    }
    
    //---------------------------------------------------------
    public void OnSingle()
    {
        // The version label holds "1" or "2" as set in OnGameStarted, so parsing it yields the
        // tier to use.
        int version = 1;
        int.TryParse( mSingleVersion.text, out version);
        mGame.ChangePowerUpCursor( PowerupCursor.TYPE.T_SINGLE, version);
    }

    //---------------------------------------------------------
    public void OnWeb()
    {
        int version = 1;
        int.TryParse( mKeyVersion.text, out version);
        mGame.ChangePowerUpCursor( PowerupCursor.TYPE.T_WEB, version);
    }

    //---------------------------------------------------------
    public void OnRock()
    {
        int version = 1;
        int.TryParse( mHammerVersion.text, out version);
        mGame.ChangePowerUpCursor( PowerupCursor.TYPE.T_ROCK, version);
    }

    //---------------------------------------------------------
    public void OnBolt()
    {
        // The bolt acts immediately instead of changing the cursor. Its meter is then emptied,
        // which the eased fill and UpdateVisibiltyHud reflect over the next frames.
        mGame.DoBoltPowerUp();
        mGame.SetPixieValue( (int)PowerupCursor.TYPE.T_RANDOM, 0.0f);
    }

    //---------------------------------------------------------
	public void CloseBonusSymbols()
	{
        // Reverses the DOTweenAnimation on mButtonGrid; that component has to be present on the
        // grid object.
        mButtonGrid.GetComponent<DOTweenAnimation>().DOPlayBackwards();
	}

    //---------------------------------------------------------
    public void OnExit()
    {
        AudioManager.Instance.PlayButtonClick();

        // Input is turned off while the confirm dialog is open. OnOk turns it back on if the
        // player cancels.
        Globals.AllowInput = false;

        MenuDialog md = MenuManager.PushMenu( "MenuDialog") as MenuDialog;
        md.SetCallback(OnOk);
        md.SetTitle(I2.Loc.LocalizationManager.GetTermTranslation("Quit"));
        // The translated text stores line breaks as a literal backslash-n, which Replace turns
        // into real newlines.
        md.SetDescription(I2.Loc.LocalizationManager.GetTermTranslation("ConfirmQuit").Replace( "\\n", "\n"));
        md.ShowCancel(true);
    }

    //---------------------------------------------------------
    public void OnOk( bool quit)
    {
        if ( quit)
        {

            // Quitting logs the level id, cross-fades to menu music and fades to the main menu.
            // The game is cleared only when the fade callback runs.
            UnityEngine.Analytics.Analytics.CustomEvent("Level Quit", new System.Collections.Generic.Dictionary<string, object>
                    {
                        { "level id", mGame.GetLevelId() }
                    });

            MusicManager.Instance.CrossFadeTo( mGame.GetMenuMusic());
            MenuManager.FadeToMenu( "MenuMain", () => { mGame.ClearGame();} );
        }
        else
        {
            Globals.AllowInput = true;
        }
    }

    //-------------------------------------------------------------
    public void OnRestart()
    {
        AudioManager.Instance.PlayButtonClick();
        
        // After fading back to this same menu, the callback clears the game and sends GAME_ON,
        // then GAME_START. OnGameStarted then rebuilds the HUD for a fresh run.
        MenuManager.FadeToMenu( "MenuHUD", () => 
        { 
            mGame.ClearGame();  
            MessageDispatcher.SendMessage("GAME_ON", 0f);
            MessageDispatcher.SendMessage("GAME_START", 0f);
        } );
    }

    //-------------------------------------------------------------
    void OnApplicationFocus( bool focus)
    {
        // Losing window focus pauses the game and shows mPaused; Update resumes on the next key
        // press.
        if( !focus)
        {
            Pause();
        }
    }

    //-------------------------------------------------------------
    public void OnPause()
    {
        // Unlike losing focus, the pause button opens the pause menu and does not call mGame.Pause
        // itself.
        Globals.AllowInput = false;
        MenuManager.PushMenu( "MenuPause");        
    }

    //-------------------------------------------------------------
    void Pause()
    {
        mPaused.SetActive(true);
        mGame.Pause();        
    }

    //---------------------------------------------------------
    public void OnTutorialPage1()
    {
        // Level 0 chain: page 1 leads to page 3, whose button starts the countdown.
        mTutorialPage1.SetActive(false);
        mTutorialPage3.SetActive(true);

        AudioManager.Instance.PlayButtonClick();
    }

    //---------------------------------------------------------
    public void OnTutorialPage2()
    {
        // Level 1 chain: page 2 leads to page 4, then page 5, whose button starts the countdown.
        mTutorialPage2.SetActive(false);
        mTutorialPage4.SetActive(true);

        AudioManager.Instance.PlayButtonClick();
    }

    //---------------------------------------------------------
    public void OnTutorialPage3()
    {
        mTutorialPage3.SetActive(false);
        StartCoroutine( CoStartSequence());

        AudioManager.Instance.PlayButtonClick();
    }

    //---------------------------------------------------------
    public void OnTutorialPage4()
    {
        mTutorialPage4.SetActive(false);
        mTutorialPage5.SetActive(true);

        AudioManager.Instance.PlayButtonClick();
    }

    //---------------------------------------------------------
    public void OnTutorialPage5()
    {
        mTutorialPage5.SetActive(false);
        StartCoroutine( CoStartSequence());

        AudioManager.Instance.PlayButtonClick();
    }

    //---------------------------------------------------------
    public void OnAuto()
    {
        mGame.OnAuto();
    }
}

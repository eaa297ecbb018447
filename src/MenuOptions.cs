/*
 * Runs the options dialog. Activate copies the stored Settings into the controls. The sliders,
 * language and hints handlers write to Settings and call ApplySettings at once. OnBack copies
 * every control back, saves and applies, then plays the dialog's open animation backwards and pops
 * the menu after 0.5 seconds.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuOptions : MenuBase
{
    public GameObject mDlgRoot;
    public Slider mSliderMusic;
    public Slider mSliderSounds;
    public Toggle mFullscreen;
    public Toggle mCustomCursor;
    public Dropdown mLanguageDropDown;
    public TextMeshProUGUI mLblDevice;

    public override void Activate()
    {
        base.Activate();

        Settings set = mGame.GetSettings();

        mFullscreen.isOn = set.mFullscreen;
        mCustomCursor.isOn = set.mCustomCursor;
        mSliderSounds.value = set.mSounds;
        mSliderMusic.value = set.mMusic;
        mLanguageDropDown.value = set.mLanguageId;

        // The device label shows Game.mGameSparksUserId.
        mLblDevice.text = Game.mGameSparksUserId;
    }

    private void Update()
    {
        if (IsActive() && Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }
    }

    public void OnBack()
    {
        AudioManager.Instance.PlayButtonClick();

        Settings set = mGame.GetSettings();

        // Copies the controls again even though some handlers already wrote live, so the saved
        // values always match what is on screen.
        set.mFullscreen = mFullscreen.isOn;
        set.mCustomCursor = mCustomCursor.isOn;
        set.mSounds = mSliderSounds.value;
        set.mMusic = mSliderMusic.value;
        set.mLanguageId = mLanguageDropDown.value;

        mGame.SaveSettings();
        mGame.ApplySettings();

        StartCoroutine(CoBack());
    }

    IEnumerator CoBack()
    {
        // Deactivating first makes IsActive false, so Escape in Update cannot start CoBack a
        // second time during the 0.5-second close.
        Deactivate();

        // Input is re-enabled only when the dialog was opened over a running game.
        if (mGame.IsGameRunning())
        {
            Globals.AllowInput = true;
        }

        // Start anim
        mDlgRoot.GetComponent<DOTweenAnimation>().DOPlayBackwards();

        // Delay
        yield return new WaitForSeconds(0.5f);

        // Return
        MenuManager.PopMenu();
    }

    public void OnToggleCursor()
    {
        if (mCustomCursor.isOn)
        {
            mGame.mGameCursor.TurnOnCustom();
        }
        else
        {
            mGame.mGameCursor.TurnOffCustom();            
        }
    }

    /// <summary>
    /// Flips the current fullscreen state. OnToggleFullscreen below sets it from the toggle's flag
    /// instead.
    /// </summary>
    public void OnToggleFullScreen()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }

    public void OnSliderMusic(float v)
    {
        Settings set = mGame.GetSettings();
        set.mMusic = v;
        mGame.ApplySettings();
    }

    public void OnSliderSounds(float v)
    {
        Settings set = mGame.GetSettings();
        set.mSounds = v;
        mGame.ApplySettings();
    }

    public void OnToggleFullscreen(bool flag)
    {
        Screen.fullScreen = flag;
    }

    public void OnLanguageChange(int index)
    {
        Settings set = mGame.GetSettings();
        set.mLanguageId = index;
        mGame.ApplySettings();
    }

    public void OnHints(bool flag)
    {
        Settings set = mGame.GetSettings();
        set.mHints = flag;
        mGame.ApplySettings();
    }
}

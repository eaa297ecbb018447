/*
 * Fills the main menu from the current profile on activation: name, total stars, gold, highest
 * level, rank and avatar. Its buttons lead to the map, profiles, options or quitting, and Escape
 * also quits.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class MenuMain : MenuBase
{
    public TextMeshProUGUI mRankName;
    public TextMeshProUGUI mName;
    public TextMeshProUGUI mStars;
    public TextMeshProUGUI mGold;
    public TextMeshProUGUI mLevel;
    public Image mAvatar;

    //------------------------------------------------------------
    public override void Activate()
    {
        mName.text = mGame.CurProfile.mProfName;

        // Stars are summed over level ids 0 to 99 and shown against a fixed total of 300.
        int totStars = 0;
        for ( int i=0; i<100; ++i)
        {
            totStars += mGame.CurProfile.GetStars(i);
        }

        mStars.text = Helpers.AddCommas( totStars) + "/300";

        // A zero balance is written directly as "0" instead of going through AddCommas.
        if ( mGame.CurProfile.mGold == 0)
        {
            mGold.text = "0";
        }
        else
        {
            mGold.text = Helpers.AddCommas(mGame.CurProfile.mGold);
        }

        // The highest level id is zero-based, so it is shown plus one.
        mLevel.text = (mGame.CurProfile.GetMaxLevel() + 1).ToString();

        mRankName.text = mGame.GetRankStrByStars(totStars);

        mAvatar.sprite = mGame.GetAvatar( mGame.CurProfile.mAvatarId);

        // Base activation runs only after every label is filled.
        base.Activate();
    }

    //-----------------------------------------------------
    public void Update()
    {
        if ( IsActive() && Input.GetKeyDown( KeyCode.Escape))
        {
            OnExit();
        }
    }

    //------------------------------------------------------------
    public void OnPlay()
    {
        AudioManager.Instance.PlayButtonClick();

        // If a story is due, NeedShowStory handles the transition; otherwise the menu fades
        // straight to the map.
        if (mGame.NeedShowStory("MenuMap"))
        {
        }
        else
        {
            MenuManager.FadeToMenu( "MenuMap");
        }
        
    }
    
    //------------------------------------------------------------
    public void OnOnProfiles()
    {
        AudioManager.Instance.PlayButtonClick();
        MenuManager.PushMenu( "MenuProfiles");

    }

    //---------------------------------------------
    public void OnExit()
    {
        AudioManager.Instance.PlayButtonClick();
        Application.Quit();
    }

    //------------------------------------------------------------
    public void OnOptions()
    {
        AudioManager.Instance.PlayButtonClick();
        MenuManager.PushMenu( "MenuOptions");
    }
}

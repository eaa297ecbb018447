/*
 * Shows a pop-up for one buyable item, chosen by a static id that callers set with SetUuid before
 * the menu activates. Activate reloads the item database and fills the name, description and icon
 * from that item's entry, then plays a sound. Closing the pop-up, by button or Escape, moves on to
 * one of three places. It goes to the rank-up menu when a new rank is pending, to a story if
 * NeedShowStory reports one, or otherwise back to the map with the game cleared.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuItemNotification : MenuBase
{
    [Serializable]
    public class BuyImages
    {
        public int uuid;
        public Sprite sprite;
    }
    
    /// <summary>
    /// Static so it can be set before the menu instance is activated; Activate reads it.
    /// </summary>
    static int mUuid = 0;
    BuyableInfoList mBuyableInfoList;

    public TextMeshProUGUI mTxtName;
    public TextMeshProUGUI mTxtDesc;
    public Image mImage;

    public AudioClip mSndAch;

    public List<BuyImages> mBuyImages = new List<BuyImages>();

    //---------------------------------------------------------------
    public static void SetUuid( int uuid)
    {
        mUuid = uuid;
    }
    
    //---------------------------------------------------------------
    public override void Activate()
    {
        base.Activate();

        // The database is loaded from Resources on every activation and searched by the stored id.
        mBuyableInfoList = BuyableInfoList.CreateFromResource("Databases/BuyableData");
        BuyableInfo info = mBuyableInfoList.FindItemByUuid( mUuid);

        mTxtName.text = LocalizationManager.GetTermTranslation( info.mNameKey);
        mTxtDesc.text = LocalizationManager.GetTermTranslation( info.mDescriptionKey);
        mImage.sprite = LoadSpriteByName( info.mIconSheet, info.mIconSprite);

        AudioManager.Instance.PlayOnce( mSndAch);
    }

    //-----------------------------------------------------
    void Update()
    {
        if ( IsActive() && Input.GetKeyDown( KeyCode.Escape))
        {
            OnOk();
        }
    }

    //---------------------------------------------------------------
    public void OnOk()
    {
        AudioManager.Instance.PlayButtonClick();

        // A rank-up comes first: this pop-up is popped and the rank menu is pushed with the
        // profile's star total. The flag is then cleared so the rank-up shows only once.
        if ( mGame.GotNewRank())
        {
            MenuManager.PopMenu();
            MenuRankUp.SetRank( mGame.CurProfile.CalcStars());
            MenuManager.PushMenu( "MenuRankUp");
            mGame.SetNewRank( false);            
        }
        else if( mGame.NeedShowStory( "MenuMap", FadeComplete))
        {
        }
        else
        {
            // When NeedShowStory returns true, it takes over with FadeComplete as its callback and
            // nothing more happens here. Otherwise the screen fades, the game is cleared, this
            // menu is popped and the map is pushed with scrolling off.
            MenuManager.FadeToMenu("", () => { mGame.ClearGame(); MenuManager.PopMenu(); MenuMap.SetScroll( false); MenuManager.PushMenu( "MenuMap"); });
        }
    }

    //---------------------------------------------
    void FadeComplete()
    {
        // Pops the HUD menu by looking it up rather than taking the top of the stack, after
        // clearing the game.
        mGame.ClearGame();
        MenuManager.Menu hideMenu = MenuManager.FindMenu("MenuHUD");
        MenuManager.PopMenu(hideMenu);
        MenuMap.SetScroll( false);
    }
    
    //---------------------------------------------------------------
    public Sprite FindSpriteByUuid( int uuid)
    {
        // Linear search: the first entry with a matching uuid wins, and null is returned if none
        // matches.
        foreach( var v in mBuyImages)
        {
            if ( v.uuid == uuid)
            {
                return v.sprite;
            }
        }

        return null;
    }

    //---------------------------------------------------------
    public Sprite LoadSpriteByName( string spriteSheet, string sprite)
    {
        // Loads every sprite in the named Resources sheet and returns the first whose name
        // matches. It returns null for an empty sheet name or when nothing matches.
        if ( string.IsNullOrEmpty( spriteSheet))
        {
            return null;
        }

        Sprite[] sprites = Resources.LoadAll<Sprite>( spriteSheet );

        foreach( var v in sprites)
        {
            if ( v.name == sprite)
            {
                return v;
            }
        }

        return null;
    }
}

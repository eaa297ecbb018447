/*
 * Plays the splash-logo sequence by fading back into MenuLogo once per logo. On an activation
 * where the static disk list is empty, it looks in a Branding folder beside the game's data
 * folder. It reads Splash1 as jpg and/or png, then Splash2 through Splash9, and turns each file
 * into a sprite. Each activation shows the logo at the static mLogoIndex and then advances it.
 * Update waits mTimeToStay seconds and fades either to MenuLogo again or to MenuTitle. With disk
 * logos, a built-in fallback sprite follows them before the title; with none, the inspector list
 * mLogosFromGame is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class MenuLogo : MenuBase
{
    public float mTimeToStay;
    public Image mLogo;
    public Sprite mPellaRa;
    public Sprite mCysaZoStudiosLogo;
    public List<Sprite> mLogosFromGame;

    /// <summary>
    /// Static so the loaded images and the position in the sequence carry over each fade back to
    /// MenuLogo.
    /// </summary>
    public static List<Sprite> mLogosFromDisk = new List<Sprite>();
    public static int mLogoIndex = 0;

    public bool mShownOurLogo;
    public bool mRunning;

    //--------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();
    }

    //--------------------------------------------------------------
	public override void Activate()
	{
        mRunning = true;
        base.Activate();
            
        string slash = Path.DirectorySeparatorChar.ToString();

        // Files are read only while the list is empty. If the folder yields nothing, the check
        // repeats on every activation.
        if ( mLogosFromDisk.Count == 0)
        {
            string logoPath = Directory.GetParent( Application.dataPath).ToString();

            Debug.Log( logoPath + slash + "Branding" + slash + "Splash1.jpg");

            if ( Directory.Exists( logoPath + slash + "Branding"))
            {
                byte[] fileData = null;

                if ( File.Exists( logoPath + slash + "Branding" +  slash + "Splash1.jpg"))
                {
                    fileData = File.ReadAllBytes(logoPath + slash + "Branding" + slash + "Splash1.jpg");

                    if ( fileData != null)
                    {
                        // For Splash1, the jpg and the png are each loaded when present, so both
                        // add a sprite if both exist.
                        var tex = new Texture2D(2, 2, TextureFormat.RGB24, false);
                            
                        // Point filter makes it look retro.  Bilinear makes it look ok too.
                        tex.filterMode = FilterMode.Point;
                        // Load the imagedata into the texture (size is set automatically)
                        tex.LoadImage(fileData);

                        Sprite image = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));

                        mLogosFromDisk.Add( image);
                    }
                }

                if (File.Exists(logoPath + slash + "Branding" + slash + "Splash1.png"))
                {
                    fileData = File.ReadAllBytes(logoPath + slash + "Branding" + slash + "Splash1.png");

                    if ( fileData != null)
                    {
                        var tex = new Texture2D(1, 1);   // Texture size doesn't matter since
                        tex.LoadImage(fileData);  //..this will replace its size

                        Sprite image = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));

                        mLogosFromDisk.Add( image);
                    }
                }
            
                // The numbered loop runs only if a Splash1 file was read, since that leaves
                // fileData non-null. For each number the png replaces the jpg when both exist, and
                // the first missing number ends the loop. After Splash9 is read, splashNumber
                // becomes 10 and the loop stops.
                int splashNumber = 2;
                while( fileData != null)
                {
                    fileData = null;
                
                    if ( File.Exists(logoPath + slash + "Branding" + slash + "Splash" + splashNumber + ".jpg"))
                    {
                        fileData = File.ReadAllBytes(logoPath + slash + "Branding" + slash + "Splash" + splashNumber + ".jpg");
                    }

                    if ( File.Exists(logoPath + slash + "Branding" + slash + "Splash" + splashNumber + ".png"))
                    {
                        fileData = File.ReadAllBytes(logoPath + slash + "Branding" + slash + "Splash" + splashNumber + ".png");
                    }

                    if ( fileData != null)
                    {
                        var tex = new Texture2D(1, 1);   // Texture size doesn't matter since
                        tex.LoadImage(fileData);  //..this will replace its size

                        Sprite image = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));

                        mLogosFromDisk.Add( image);
                    }
                    else
                    {
                        break;
                    }

                    splashNumber++;

                    if ( splashNumber > 9)
                    {
                        break;
                    }
                }
            }
        }

        ShowLogo();

        // Advanced after showing, so Update compares the index of the next logo against the
        // counts.
        mLogoIndex++;

        mGame.ApplySettings();
    }

    //---------------------------------------------------------
    void ShowLogo()
    {
		if ( mLogosFromDisk.Count > 0)
        {
            if ( mLogoIndex >= mLogosFromDisk.Count)
            {
                // Once the index is past the disk logos, the fallback sprite is shown and
                // mShownOurLogo is set. Update needs that flag before it will go to the title.
                mLogo.sprite = mCysaZoStudiosLogo;
                mShownOurLogo = true;
            }
            else
            {
                mLogo.sprite = mLogosFromDisk[ mLogoIndex];
            }
        }
        else
        {
            mLogo.sprite = mLogosFromGame[ mLogoIndex];
        }
    }

    //----------------------------------------------------
    void Update()
    {
        if ( !mRunning)
        {
            return;
        }

        mTimeToStay -= Time.deltaTime;

        if (mTimeToStay <= 0)
        {
            mRunning = false;

            // Each later showing lasts 2 seconds, whatever the inspector value was.
            mTimeToStay = 2f;

            if ( mLogosFromDisk.Count > 0)
            {
                // With two disk logos: indices 0 and 1 show disk images, and index 2 shows the
                // fallback and sets the flag. The fade after that, with index 3 and the flag set,
                // goes to MenuTitle.
                if ( mLogoIndex >= mLogosFromDisk.Count && mShownOurLogo)
                {
                    MenuManager.FadeToMenu( "MenuTitle");
                }
                else
                {
                    MenuManager.FadeToMenu( "MenuLogo");
                }
            }
            else
            {
                // Without disk logos, the title follows once every in-game logo has been shown.
                if ( mLogoIndex >= mLogosFromGame.Count)
                {
                    MenuManager.FadeToMenu( "MenuTitle");
                }
                else
                {
                    MenuManager.FadeToMenu( "MenuLogo");
                }
            }
        }
    }
}

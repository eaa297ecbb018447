/*
 * Drives one board piece. When allowed, each frame it checks whether the tile below is empty and,
 * if so, detaches from its tile and hands off to the Fall component, while easing its scale toward
 * a focus target. Pop decides whether a match may remove it, sends the ootii messages, animates,
 * clears its tile link and passes itself to SymbolManager.DestroySymbol. Web and pixie-dust
 * overlays change how a pop is handled, and mIsSwapping and mPendingFall block falling and popping
 * while those steps are under way.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Symbol : MonoBehaviour
{
    public enum SYM_STATE
    {
        IDLE = 0,
        PENDING_FALL,      
        POPPING,
    };

    public enum SYM_IDS
    {
        /// <summary>
        /// S_SYM1 to S_SYM60 take values 0 to 59, so S_BOTTOMFEEDER is 60 and S_MAXSYMBOLS is 61;
        /// all later members come after S_MAXSYMBOLS.
        /// </summary>
        S_EMPTY = -1,
        S_SYM1 = 0,
        S_SYM2,
        S_SYM3,
        S_SYM4,
        S_SYM5,
        S_SYM6,
        S_SYM7,
        S_SYM8,
        S_SYM9,
        S_SYM10,
        S_SYM11,
        S_SYM12,
        S_SYM13,
        S_SYM14,
        S_SYM15,
        S_SYM16,
        S_SYM17,
        S_SYM18,
        S_SYM19,
        S_SYM20,
        S_SYM21,
        S_SYM22,
        S_SYM23,
        S_SYM24,
        S_SYM25,
        S_SYM26,
        S_SYM27,
        S_SYM28,
        S_SYM29,
        S_SYM30,
        S_SYM31,
        S_SYM32,
        S_SYM33,
        S_SYM34,
        S_SYM35,
        S_SYM36,
        S_SYM37,
        S_SYM38,
        S_SYM39,
        S_SYM40,
        S_SYM41,
        S_SYM42,
        S_SYM43,
        S_SYM44,
        S_SYM45,
        S_SYM46,
        S_SYM47,
        S_SYM48,
        S_SYM49,
        S_SYM50,
        S_SYM51,
        S_SYM52,
        S_SYM53,
        S_SYM54,
        S_SYM55,
        S_SYM56,
        S_SYM57,
        S_SYM58,
        S_SYM59,
        S_SYM60,
        S_BOTTOMFEEDER,
        S_MAXSYMBOLS,
        S_BOMB1,
        S_BOMB2,
        S_BOMB3,
        S_HLINE1,
        S_HLINE2,
        S_X1,
        S_X2,
        S_RANDOM1,
        S_RANDOM2,
        S_MONEY1,
        S_MONEY2,
    };

    public AudioClip mSndPop;
    public GameObject mGoWeb;
    public GameObject mGoPixieDust;
    public SYM_IDS mSymbolId;
    public GameObject mPrefabExplosion;

    public bool mCanBeMatched = true;
    SYM_STATE mState;
    Fall mFall;
    bool mPendingFall;
    bool mPopping;
    
    bool mIsWeb = false;
    bool mIsSwapping; // Marks if we are in the middle of swapping. 
    bool mIsPixieDust;
    public bool mIsUsedMoreThanOnce;
    float mIsFadingIn;
    public bool mSpawnedBlip;
    public bool mSpawnBonusInPlace;

    Vector3 mTargetScale = new Vector3( 1,1,1 );
    /// <summary>
    /// Two-way link with Tile.MySymbol; Drop and PopAnimate clear both sides together.
    /// </summary>
    public Tile MyTile { get; set; }

    void Awake()
    {
        mFall        = GetComponent<Fall>();
        mPendingFall = false;
        mPopping     = false;
        mIsWeb       = false;
        mIsSwapping  = false;
        mSpawnedBlip = false;
        mIsPixieDust = false;
        mSpawnBonusInPlace = false;
    }

    // Update is called once per frame
    void Update ()
    {
        CheckForChanges();

        // Closes 25*dt of the remaining gap each frame, about 42 percent at 60 fps, toward the
        // size set by Focus or LostFocus.
        transform.localScale = Vector3.Lerp( transform.localScale, mTargetScale, Time.deltaTime*25 );
	}

    void CheckForChanges()
    {
        if( MyTile == null || mPendingFall || mIsSwapping )
        {
            return;
        }

        Tile nextTile = TileManager.Instance.GetNeighborDn(MyTile);
        if( nextTile == null )
        {
            return;
        }

        if( !MyTile.CanBeMatched() )
        {
            return;
        }

        if( mIsWeb )
        {
            return;
        }

        if( nextTile.MySymbol == null )
        {
            // Drop is invoked by name after 0.025 s; setting the flag first stops later frames
            // from scheduling it again during the wait.
            mPendingFall = true;
            Invoke( "Drop", 0.025f );
        }
    }

    public void Shake()
    {
        StartCoroutine( CoShake() );
    }

    /// <summary>
    /// Wiggles x by 2.5 units at 20 rad/s for one second, stops early once a swap, fall or pop
    /// begins, and always restores the start position.
    /// </summary>
    IEnumerator CoShake ()
    {
        float timer = 1.0f;
        Vector3 pos = transform.localPosition;
        Vector3 origPos = transform.localPosition;
        while( timer > 0 )
        {
            if( mIsSwapping || mPendingFall || mFall.IsFalling() || IsPopping() )
            {
                break;
            }

            timer -= Time.deltaTime;
            pos.x = origPos.x + 2.5f*Mathf.Sin( Time.time * 20 );
            transform.localPosition = pos;
            yield return null;
        }

        transform.localPosition = origPos;
    }

    /// <summary>
    /// Returns true only when the pop goes ahead; force skips only the swapping check. A webbed
    /// symbol absorbs the pop: the web is removed and reported, but the symbol stays.
    /// </summary>
    public bool Pop( bool force = false )
    {
        if( mPopping )
        {
            return false;
        }

        if( mPendingFall )
        {
            return false;
        }

        if( mIsSwapping && !force )
        {
            return false;
        }

        if( MyTile != null && !MyTile.CanBeMatched() )
        {
            return false;
        }

        if( mIsWeb )
        {
            com.ootii.Messages.MessageDispatcher.SendMessageData("SYMBOL_WEB_POPPED", this );
            SetWeb( false );
            return false;
        }

        if( mIsPixieDust )
        {
            com.ootii.Messages.MessageDispatcher.SendMessageData("SYMBOL_PIXIEDUST_POPPED", this );
        }

        com.ootii.Messages.MessageDispatcher.SendMessageData("SYMBOL_POPPED", this );
        // Set after the messages and before the coroutine starts, so a second Pop during the
        // animation returns false.
        mPopping = true;

        StartCoroutine (PopAnimate ());
        return true;
    }

    IEnumerator PopAnimate ()
    {
        Instantiate (mPrefabExplosion, transform.position, Quaternion.identity);
        // Grows to 1.5 in 0.1 s, then shrinks toward 0.1 over 0.3 s, but the sprite is hidden
        // after 0.2 s, before the shrink ends.
        transform.DOScale (1.5f, 0.1f);
        yield return new WaitForSeconds (0.1f);
        transform.DOScale (0.1f, 0.3f);
		yield return new WaitForSeconds (0.2f);
        GetComponent <SpriteRenderer> ().enabled = false;
        com.ootii.Messages.MessageDispatcher.SendMessageData ("SYMBOL_DESTROYED", this);
        // The tile link is cleared before DestroySymbol, so the tile no longer points at a removed
        // symbol.
        if (MyTile != null) {
            MyTile.MySymbol = null;
            MyTile = null;
        }
        SymbolManager.Instance.DestroySymbol (this);
    }

    public void Drop()
    {
        // Clears the pending flag and frees the tile before Fall moves the piece, so the symbol
        // above sees an empty slot.
        mPendingFall = false;
        if( MyTile != null )
        {
            MyTile.MySymbol = null;
            MyTile = null;
        }

        mFall.Drop();
        mFall.Move();
    }

    public bool IsFalling()
    {
        return( mFall.IsFalling() );
    }

    public bool IsPopping()
    {
        return( mPopping );
    }

    public bool IsPendingFall()
    {
        return( mPendingFall );
    }

    public bool IsPixieDust()
    {
        return( mIsPixieDust );
    }

    public bool CanBeMatched()
    {
        return( mCanBeMatched );
    }

    public void SetIsSwapping( bool flag )
    {
        mIsSwapping = flag;
    }

    public bool IsSwapping()
    {
        return( mIsSwapping );
    }

    public void FadeIn()
    {
    }

    public void SetLayerTop( bool flag )
    {
        if( flag )
        {
            GetComponent<SpriteRenderer>().sortingOrder = 0;
        }
        else
        {
            GetComponent<SpriteRenderer>().sortingOrder = -2;
        }
    }

    public void Focus()
    {
        mTargetScale.Set( 1.1f, 1.1f, 1 );
    }

    public void LostFocus()
    {
        mTargetScale.Set( 1, 1, 1 );
    }

    public void SetWeb( bool flag )
    {
        // Without a web object the flag keeps its value, so symbols lacking the overlay stay
        // unwebbed.
        if( mGoWeb == null ){ return; }

        mIsWeb = flag;
        if( mIsWeb )
        {
            mGoWeb.SetActive( true );
        }
        else
        {
            mGoWeb.SetActive( false );
        }
    }

    public bool IsWeb()
    {
        return( mIsWeb );
    }

    public void SetIsPixie( bool flag )
    {
        // Unlike SetWeb, this stores the pixie flag even when there is no overlay object to show
        // it.
        mIsPixieDust = flag;

        if( mGoPixieDust == null ){ return; }
        if( mIsPixieDust )
        {
            mGoPixieDust.SetActive( true );
        }
        else
        {
            mGoPixieDust.SetActive( false );
        }
    }

    public AudioClip GetPopSound()
    {
        return( mSndPop );
    }
}

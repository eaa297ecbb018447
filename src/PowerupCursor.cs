/*
 * Shows a powerup cursor sprite that follows the mouse and applies the chosen powerup to a board
 * tile. It stays idle until "GAME_START". Each LateUpdate, while input is allowed, a left click
 * applies the powerup to the hovered tile if ValidateTile accepts it. Version 1 pops only that
 * tile; any other version also pops its up, down, right and left neighbours. A valid use adds 15
 * score and sends "POWERUP_USED", and any left click then resets the cursor. A right click
 * cancels. The cursor then moves to the mouse and HighlightTile updates the hover. SetCursorType
 * picks the sprite and version.
 */
using com.ootii.Messages;
using UnityEngine;

/// <summary>
/// Awake fetches this SpriteRenderer to swap the cursor sprite.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class PowerupCursor : MonoBehaviour
{
    /// <summary>
    /// T_RANDOM has no sprite case in SetCursorType and is rejected by ValidateTile.
    /// </summary>
    public enum TYPE
    {
        T_NONE,
        T_WEB,
        T_ROCK,
        T_SINGLE,
        T_RANDOM
    };

    public Transform mRoot;
    public Sprite mPowerupWebSprite;
    public Sprite mPowerupRockSprite;
    public Sprite mPowerupSingleSprite;
    public PlayerStat mPlayerStat;

    private TYPE mCursorType;
    private Tile mHoverTile;
    private Sprite mHoverSprite;


    private Vector3 mLocalPos = new Vector3();
    SpriteRenderer mSpriteRenderer;

    /// <summary>
    /// A value of 1 pops a single tile; any other value pops the tile plus its neighbours. Only 2
    /// also highlights the neighbours on hover.
    /// </summary>
    public int mVersion;

    /// <summary>
    /// Stays false until "GAME_START" arrives, so no input or cursor movement is handled before a
    /// game starts.
    /// </summary>
    bool mIsRunning = false;

    void Awake()
    {
        mSpriteRenderer = GetComponent<SpriteRenderer>();

        mIsRunning = false;

        MessageDispatcher.AddListener("GAME_START", OnGameStarted, true);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveListener("GAME_START", OnGameStarted, true);
    }

    void OnGameStarted(IMessage msg)
    {
        mIsRunning = true;
    }

    void LateUpdate()
    {
        if (!mIsRunning)
        {
            return;
        }

        // Block player input
        if (!Globals.AllowInput)
        {
            return;
        }

        // Handle input?
        if (Input.GetMouseButton(0))
        {
            // Without a hovered tile the click applies nothing, but the cursor is still reset at
            // the end of this block, so clicking off the board cancels the powerup.
            if (mHoverTile != null)
            {
                if (mVersion == 1)
                {
                    if (ValidateTile(mHoverTile))
                    {
                        BlipManager.Instance.SpawnBlip(mHoverTile.transform.position, 10, 1);

                        // Update blips
                        mPlayerStat.IncScore(15);
                        mHoverTile.Pop(false, true);

                        // Send msg
                        MessageDispatcher.SendMessageData("POWERUP_USED", mCursorType, 0);
                    }
                }
                else
                {
                    // Only the centre tile is validated; neighbours are popped whatever they hold.
                    // The score rises by 15 once even though up to five blips spawn.
                    if (ValidateTile(mHoverTile))
                    {
                        BlipManager.Instance.SpawnBlip(mHoverTile.transform.position, 10, 1);

                        // Update blips
                        mPlayerStat.IncScore(15);
                        mHoverTile.Pop(false, false);

                        Tile target = TileManager.Instance.GetNeighborUp(mHoverTile);

                        if (target != null)
                        {
                            BlipManager.Instance.SpawnBlip(target.transform.position, 10, 1);

                            // Update blips
                            target.Pop(false, false);
                        }

                        target = TileManager.Instance.GetNeighborDn(mHoverTile);

                        if (target != null)
                        {
                            BlipManager.Instance.SpawnBlip(target.transform.position, 10, 1);

                            // Update blips
                            target.Pop(false, false);
                        }

                        target = TileManager.Instance.GetNeighborRt(mHoverTile);

                        if (target != null)
                        {
                            BlipManager.Instance.SpawnBlip(target.transform.position, 10, 1);

                            // Update blips
                            target.Pop(false, false);
                        }

                        target = TileManager.Instance.GetNeighborLt(mHoverTile);

                        if (target != null)
                        {
                            BlipManager.Instance.SpawnBlip(target.transform.position, 10, 1);

                            // Update blips
                            target.Pop(false, false);
                        }

                        // Send msg
                        MessageDispatcher.SendMessageData("POWERUP_USED", mCursorType, 0);
                    }
                }

                // The hover is cleared after every click on a tile, valid or not.
                mHoverTile = null;
                TileManager.Instance.ClearBonusHover();
            }

            SetCursorType(TYPE.T_NONE, 0);
        }

        // A right click drops the hover and the powerup without applying anything.
        if (Input.GetMouseButton(1))
        {
            mHoverTile = null;
            TileManager.Instance.ClearBonusHover();
            SetCursorType(TYPE.T_NONE, 0);
        }


        // The cursor follows the mouse even with no powerup, but not while input is blocked or
        // before the game starts.
        transform.position = Globals.mousePosition;

        if (mCursorType == TYPE.T_NONE)
        {
            return;
        }

        HighlightTile();
    }

    // This needs to clear the system before quiting
    public void Clear()
    {
        mHoverTile = null;
        TileManager.Instance.ClearBonusHover();

        SetCursorType(TYPE.T_NONE, 0);
    }

    /// <summary>
    /// A rock needs a tile that cannot be matched, a web a tile whose symbol is a web, and a single
    /// a matchable tile with a non-web symbol. Every other type returns false.
    /// </summary>
    bool ValidateTile(Tile t)
    {
        switch (mCursorType)
        {
            case TYPE.T_ROCK:
                if (!t.CanBeMatched())
                {
                    return true;
                }
                break;

            case TYPE.T_WEB:
                if (t.MySymbol != null)
                {
                    if (t.MySymbol.IsWeb())
                    {
                        return true;
                    }
                }
                break;

            case TYPE.T_SINGLE:
                if (t.CanBeMatched())
                {
                    if (t.MySymbol != null)
                    {
                        if (!t.MySymbol.IsWeb())
                        {
                            return true;
                        }
                    }
                }
                break;
        }

        return false;
    }

    void HighlightTile()
    {
        // The mouse position is made relative to the board root and shifted up by 33 before the
        // tile lookup.
        mLocalPos = transform.position - mRoot.position;
        mLocalPos.y += 33;

        Tile newTile = TileManager.Instance.FindTileByPos(mLocalPos);

        // Found
        if (newTile != null)
        {
            // Nothing new to do
            if (mHoverTile == newTile)
            {
                return;
            }

            // Something new to do, remove previous highlight
            if (mHoverTile != null)
            {
                TileManager.Instance.ClearBonusHover();
            }

            if (ValidateTile(newTile))
            {
                mHoverTile = newTile;
                mHoverTile.SetBonusHover(true);

                ShowBonusHover();
            }
            else
            {
                // An invalid tile is still remembered as the hover, so a click on it reaches
                // ValidateTile, which rejects it.
                mHoverTile = newTile;
                mHoverTile.SetBonusHover(false);
            }
        }
        else
        {
            if (mHoverTile != null)
            {
                // Removed highlight
                mHoverTile = null;
                TileManager.Instance.ClearBonusHover();
            }
        }
    }

    private void ShowBonusHover()
    {
        // Neighbour highlights appear only for version 2; with other versions the click still pops
        // neighbours, but no neighbour highlight is shown.
        if (mVersion == 2)
        {
            switch (mCursorType)
            {
                case TYPE.T_ROCK:
                    ShowBonusHoverRock(TileManager.Instance.GetNeighborUp(mHoverTile));
                    ShowBonusHoverRock(TileManager.Instance.GetNeighborDn(mHoverTile));
                    ShowBonusHoverRock(TileManager.Instance.GetNeighborRt(mHoverTile));
                    ShowBonusHoverRock(TileManager.Instance.GetNeighborLt(mHoverTile));
                    break;

                case TYPE.T_WEB:
                    ShowBonusHoverWeb(TileManager.Instance.GetNeighborUp(mHoverTile));
                    ShowBonusHoverWeb(TileManager.Instance.GetNeighborDn(mHoverTile));
                    ShowBonusHoverWeb(TileManager.Instance.GetNeighborRt(mHoverTile));
                    ShowBonusHoverWeb(TileManager.Instance.GetNeighborLt(mHoverTile));

                    break;

                case TYPE.T_SINGLE:
                    ShowBonusHoverSingle(TileManager.Instance.GetNeighborUp(mHoverTile));
                    ShowBonusHoverSingle(TileManager.Instance.GetNeighborDn(mHoverTile));
                    ShowBonusHoverSingle(TileManager.Instance.GetNeighborRt(mHoverTile));
                    ShowBonusHoverSingle(TileManager.Instance.GetNeighborLt(mHoverTile));

                    break;
            }
        }
    }

    /// <summary>
    /// Each ShowBonusHover helper skips missing neighbours and highlights only tiles that pass the
    /// same rule ValidateTile uses for that powerup type.
    /// </summary>
    void ShowBonusHoverRock(Tile t)
    {
        if (t == null)
        {
            return;
        }

        if (!t.CanBeMatched())
        {
            t.SetBonusHover(true);
        }
    }

    void ShowBonusHoverWeb(Tile t)
    {
        if (t == null)
        {
            return;
        }

        // Web tile, valid
        if (t.MySymbol != null && t.MySymbol.IsWeb())
        {
            t.SetBonusHover(true);
        }
    }

    void ShowBonusHoverSingle(Tile t)
    {
        if (t == null)
        {
            return;
        }

        // Can be matched and has a simple symbol
        if (t.CanBeMatched())
        {
            if (t.MySymbol != null)
            {
                if (!t.MySymbol.IsWeb())
                {
                    t.SetBonusHover(true);
                }
            }
        }
    }

    void ChangeSprite(Sprite s)
    {
        mSpriteRenderer.sprite = s;
    }

    /// <summary>
    /// Version is stored with the type; Clear and the click handlers pass 0 along with T_NONE.
    /// </summary>
    public void SetCursorType(TYPE t, int version)
    {
        mCursorType = t;
        mVersion = version;

        switch (mCursorType)
        {
            case TYPE.T_NONE:
                // A null sprite hides the cursor while no powerup is active.
                ChangeSprite(null);
                break;

            case TYPE.T_ROCK:
                ChangeSprite(mPowerupRockSprite);
                break;

            case TYPE.T_WEB:
                ChangeSprite(mPowerupWebSprite);
                break;

            case TYPE.T_SINGLE:
                ChangeSprite(mPowerupSingleSprite);
                break;

            default:
                break;
        }
    }
}

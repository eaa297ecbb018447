/*
 * One cell of the match board: it holds its current symbol, its gold and rock overlays, and its
 * highlight and hover visuals. Each frame, a tile with no tile above it checks for loose symbols
 * in the cell just above it and, if it finds none, spawns a symbol there and drops it. Pop bumps
 * rocks on the tile and its neighbours, pops the symbol, and reports pops and gold removal through
 * MessageDispatcher. TileManager creates the tiles and answers their neighbour lookups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.ootii.Messages;
using TMPro;
using DG.Tweening;

public class Tile : MonoBehaviour
{
    public GameObject mGoGold;
    public GameObject mGoHighlight;
    public GameObject mGoSpecialHighlight;
    public GameObject mGoRock1;
    public GameObject mGoRock2;
    public GameObject mGoSheen;
    public GameObject mGoBonusGoodHover;
    public GameObject mGoBonusBadHover;

    public GameObject mParticleTileBreak;

    private Symbol mMySymbol = null;
    private bool mCanSpawn = false;

    /// <summary>
    /// Only stored here: TileManager sets it true after CreateGrid and false on GAME_END.
    /// </summary>
    public bool CanSpawn
    {
        get { return mCanSpawn; }
        set { mCanSpawn = value; }
    }

    /// <summary>
    /// Set in Start for tiles with nothing above them, so only those tiles spawn new symbols.
    /// </summary>
    public bool mSpawner = false;

    public int Col { get; set; }
    public int Row { get; set; }

    public Symbol MySymbol {
        get { return mMySymbol; } 
        set {
            mMySymbol = value;
            if (MySymbol != null)
            {
                // Special symbols (S_BOMB1 and above) show the special highlight. Clearing the symbol
                // always hides it.
                if (MySymbol.mSymbolId >= Symbol.SYM_IDS.S_BOMB1)
                    mGoSpecialHighlight.SetActive(true);
                else
                    mGoSpecialHighlight.SetActive(false);
            }
            else
            {
                mGoSpecialHighlight.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Start runs after CreateGrid has finished filling mTileGrid, so an empty cell above counts
    /// the same as the top row.
    /// </summary>
    private void Start()
    {
        if (TileManager.Instance.GetNeighborUp(this) == null)
        {
            mSpawner = true;
        }
    }

    private void LateUpdate()
    {
        CheckForSymbolSpawn();
    }

    /// <summary>
    /// Runs every LateUpdate. It does nothing while the tile holds a symbol. Otherwise it scans
    /// every symbol and spawns only when none is loose in, or attached to, this tile's spawn band.
    /// </summary>
    public void CheckForSymbolSpawn()
    {
        if (MySymbol != null)
            return;

        if (mSpawner)
        {
            bool spawn = true;

            for (int i = 0; i < SymbolManager.Instance.GetSymbolCount(); i++)
            {
                Symbol s = SymbolManager.Instance.GetSymbol(i);

                Vector3 symPos = SymbolManager.Instance.GetSymbol(i).transform.localPosition;

                // Symbols attached to another tile are ignored. Unattached ones, or ones attached
                // here, are tested by position.
                if (s.MyTile != null)
                {
                    if (s.MyTile != this)
                        continue;
                }
                // The symbol's centre (x + 33) must fall in [tile.x, tile.x + 66), and its y in
                // [tile.y, tile.y + 66). For a tile at (132, -66), a symbol at (120, -30) blocks,
                // because 153 is in [132, 198) and -30 is in [-66, 0).
                if (symPos.x + (66 / 2) < transform.localPosition.x)
                    continue;

                if (symPos.x + (66 / 2) >= transform.localPosition.x + 66)
                    continue;

                if (symPos.y < transform.localPosition.y)
                    continue;

                if (symPos.y >= transform.localPosition.y + 66)
                    continue;

                spawn = false;
            }

            if (spawn)
            {
                // Spawns one cell above the tile: row 2, col 3 gives (198, -66) while the tile
                // sits at (198, -132).
                Symbol s = SymbolManager.Instance.SpawnSymbol(Col * 66, -(Row-1) * 66);
                
                if (s == null)
                    return;

                s.Drop();

                // Range(0, 100) yields 0..99, so 81..99 passes, a 19% pixie chance.
                if (Random.Range(0, 100) > 80)
                {
                    s.SetIsPixie(true);
                } 
            }
        }
    }

    /// <summary>
    /// The four orthogonal neighbours are bumped first, then this tile. The symbol is popped
    /// afterwards, so rocks are knocked down even on an empty tile.
    /// </summary>
    public void Pop(bool force = false, bool fromBonus = false)
    {
        // Bump any tiles around it
        Tile t;

        TileManager tm = TileManager.Instance;

        if (!fromBonus)
        {
            t = tm.GetNeighborDn(this);
            if (t != null)
                t.Bump();

            t = tm.GetNeighborUp(this);
            if (t != null)
                t.Bump();

            t = tm.GetNeighborLt(this);
            if (t != null)
                t.Bump();

            t = tm.GetNeighborRt(this);
            if (t != null)
                t.Bump();
        }

        Bump();

        // A bonus pop skips the neighbours but bumps this tile twice, so a two-hit rock (2) goes
        // straight to 0.
        if (fromBonus)
            Bump();

        // With no symbol there is nothing to pop, but the rock bumps above have already happened.
        if (MySymbol == null)
            return;

        bool popped = MySymbol.Pop(force);

        // If the symbol can be popped, then drop it in
        if (popped)
        {
            MessageDispatcher.SendMessageData("TILE_POPPED", this, 0);

            // mIsGold is cleared in FadeOutGold, so TILE_GOLD_DESTROYED is sent only for the first
            // pop of a gold tile.
            if(mIsGold)
            {
                MessageDispatcher.SendMessageData("TILE_GOLD_DESTROYED", this, 0);
                FadeOutGold();
            }
        }
    }

    // Bump the rock
    int mIsRock = 0;

    /// <summary>
    /// mIsRock counts the hits left: 0 is no rock, 1 shows mGoRock1, 2 shows mGoRock2. Each bump
    /// lowers it by one. Reaching zero sends TILE_ROCK_DESTROYED and starts the break particles.
    /// </summary>
    public void Bump()
    {
        if (mIsRock == 0)
            return;

        if (mIsRock == 2)
        {
            mIsRock = 1;
            mGoRock2.SetActive(false);
            mGoRock1.SetActive(true);
        }
        else
        {
            // Every non-zero value except 2, including 1, ends here and clears the rock.
            mIsRock = 0;
            mGoRock2.SetActive(false);
            mGoRock1.SetActive(false);
            MessageDispatcher.SendMessage("TILE_ROCK_DESTROYED", 0);
            mParticleTileBreak.SetActive(true);
        }
    }

    public void Focus()
    {
        mGoHighlight.SetActive(true);
    }

    public void LostFocus()
    {
        mGoHighlight.SetActive(false);
    }

    /// <summary>
    /// Set from the locked layout. It is cleared as soon as the gold starts fading.
    /// </summary>
    bool mIsGold = false;

    public bool IsGold()
    {
        return mIsGold;
    }

    public void SetIsGold(bool locked)
    {
        mIsGold = locked;
        mGoGold.SetActive(locked);
    }

    public bool IsRock()
    {
        return mIsRock > 0;
    }

    /// <summary>
    /// Any value other than 0 or 1 shows the two-hit rock visual.
    /// </summary>
    public void IsRock(int type)
    {
        mIsRock = type;

        if (type == 0)
            return;

        if (type == 1)
            mGoRock1.SetActive(true);
        else
            mGoRock2.SetActive(true);
    }

    /// <summary>
    /// The flag is cleared before the tween plays, so IsGold and Sheen treat the tile as plain
    /// during the fade.
    /// </summary>
    private void FadeOutGold()
    {
        mIsGold = false;
        mGoGold.GetComponent<DOTweenAnimation>().DOPlay();
    }

    public void OnFadeOutLockedComplete()
    {
        mGoGold.GetComponent<DOTweenAnimation>().DORestart();
        mGoGold.SetActive(false);
    }

    /// <summary>
    /// Rock tiles of either level cannot take part in a match.
    /// </summary>
    public bool CanBeMatched()
    {
        if (mIsRock == 0)
            return true;

        return false;
    }

    public void Sheen()
    {
        if (!mIsGold)
            return;

        StartCoroutine(CoSheen());
    }

    /// <summary>
    /// Alpha falls linearly from 0.5/0.75 ≈ 0.67 to 0 over half a second. The sheen then stays
    /// hidden-but-active for 0.25 s before it is switched off.
    /// </summary>
    System.Collections.IEnumerator CoSheen()
    {
        mGoSheen.SetActive(true);

        Color c = new Color(1, 1, 1);
        float timer = 0.5f;

        while(timer > 0)
        {
            timer -= Time.deltaTime;
            c.a = timer / 0.75f;
            mGoSheen.GetComponent<SpriteRenderer>().color = c;

            yield return null;
        }

        yield return new WaitForSeconds(0.25f);
        mGoSheen.SetActive(false);
    }

    public void SetBonusHover(bool flag)
    {
        if (flag)
        {
            mGoBonusGoodHover.SetActive(true);
            mGoBonusBadHover.SetActive(false);
        }
        else
        {
            mGoBonusGoodHover.SetActive(false);
            mGoBonusBadHover.SetActive(true);
        }
    }

    public void ClearBonusHover()
    {
        mGoBonusGoodHover.SetActive(false);
        mGoBonusBadHover.SetActive(false);
    }

    /// <summary>
    /// True only for the good hover. A bad hover or no hover returns false.
    /// </summary>
    public bool IsBonusHover()
    {
        if (mGoBonusGoodHover.activeSelf)
            return true;

        return false;
    }
}

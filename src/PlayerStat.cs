/*
 * Tracks one game's statistics: score, gold tiles and coins, rocks, per-symbol counts, time used
 * and moves. It also holds the level targets (required symbol id and count, gold tiles, skulls and
 * rocks), which are set with Set methods and counted down with Dec methods. Clear zeroes
 * everything and reallocates the symbol array; Start calls it so the array exists before any
 * symbol is counted.
 */
using UnityEngine;

public class PlayerStat : MonoBehaviour
{
    int mScore;
    int mGoldTiles;
    int mGoldCoins;
    int mRocks;
    /// <summary>
    /// Indexed by symbol id; sized to S_MAXSYMBOLS in Clear and null until Clear first runs.
    /// </summary>
    int[] mSymbolCount;
    int mReqSymId;
    int mReqSymCount;
    int mReqGoldTiles;
    int mReqGoldSkulls;
    int mReqRocks;
    float mTimeUsed;
    int mMoves;

    // Use this for initialization
    void Start()
    {
        Clear();
    }

    public void Clear()
    {
        // A fresh array replaces the old one, so all symbol counts restart at zero.
        mSymbolCount = new int[(int)Symbol.SYM_IDS.S_MAXSYMBOLS];
        mScore = 0;
        mGoldTiles = 0;
        mRocks = 0;

        mReqSymId = 0;
        mReqSymCount = 0;
        mReqGoldTiles = 0;
        mReqGoldSkulls = 0;
        mReqRocks = 0;
        mGoldCoins = 0;
        mTimeUsed = 0;
        mMoves = 0;
    }

    // Gold coins
    public int GetGoldCoins()
    {
        return mGoldCoins;
    }

    public void IncGoldCoins(int v)
    {
        mGoldCoins += v;
    }

    // Time
    public void IncTimeUsed(float time)
    {
        mTimeUsed += time;
    }

    public float GetTimeUsed()
    {
        return mTimeUsed;
    }

    // Moves
    public int GetMoves()
    {
        return mMoves;
    }

    // Score
    public void IncScore(int score)
    {
        mScore += score;
    }

    public void IncGoldTiles()
    {
        mGoldTiles++;
    }

    public void IncRock()
    {
        mRocks++;
    }

    public void IncMoves()
    {
        mMoves++;
    }

    public void IncSymbol(int symbolId)
    {
        // Ids at or above S_MAXSYMBOLS are ignored rather than counted.
        if (symbolId >= (int)Symbol.SYM_IDS.S_MAXSYMBOLS)
        {
            return;
        }

        mSymbolCount[symbolId]++;
    }

    public int GetScore()
    {
        return mScore;
    }

    public int GetGoldTiles()
    {
        return mGoldTiles;
    }

    public int GetRocks()
    {
        return mRocks;
    }

    public int GetSymbolCount(int symbolId)
    {
        // Out-of-range ids at or above S_MAXSYMBOLS read as 0.
        if (symbolId >= (int)Symbol.SYM_IDS.S_MAXSYMBOLS)
        {
            return 0;
        }

        return mSymbolCount[symbolId];
    }

    // Target 
    public int GetReqSymId()
    {
        return mReqSymId;
    }

    public int GetReqSymCount()
    {
        return mReqSymCount;
    }

    public int GetReqGoldTiles()
    {
        return mReqGoldTiles;
    }

    public int GetReqGoldSkulls()
    {
        return mReqGoldSkulls;
    }

    public int GetReqRocks()
    {
        return mReqRocks;
    }

    /// <summary>
    /// There is no clamp at zero: a target of 2 decremented by 3 reads -1.
    /// </summary>
    public void DecReqSymCount(int v = 1)
    {
        mReqSymCount -= v;
    }

    public void DecReqGoldTiles(int v = 1)
    {
        mReqGoldTiles -= v;
    }

    public void DecReqGoldSkulls(int v = 1)
    {
        mReqGoldSkulls -= v;
    }

    public void DecReqRocks(int v = 1)
    {
        mReqRocks -= v;
    }

    public void SetReqSymId(int v)
    {
        mReqSymId = v;
    }

    public void SetReqSymCount(int v)
    {
        mReqSymCount = v;
    }

    public void SetReqGoldTiles(int v)
    {
        mReqGoldTiles = v;
    }

    public void SetReqGoldSkulls(int v)
    {
        mReqGoldSkulls = v;
    }

    public void SetReqRocks(int v)
    {
        mReqRocks = v;
    }
}

/*
 * Runs a match-three board game as one persistent object: it loads player profiles, settings and
 * remote level tweaks, handles symbol selection and swapping, scores matches and special-symbol
 * blasts, and decides when a level is won or lost. Input arrives as dispatcher messages
 * (selection, hover, pops, destructions) and through public methods that menus call. Each handler
 * updates the shared run flags, the current PlayerStat and the current Profile. OnGameStarted must
 * run before play, because it finds the Evaluator, power-up cursor and selection highlight that
 * swapping and ClearGame rely on. A level ends as a win in DoCheckForGameOver or as a loss through
 * FailGameOver, and UpdateProfileFromStats then folds the run's stats into the saved profile.
 * Leaderboard sign-in runs alongside this and only sets the rankings flags and the static user id.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.Audio;
using UnityEngine.Events;

using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using com.ootii.Messages;


public class Game : MonoBehaviour
{
    /// <summary>
    /// Rank threshold entry for GetRankStrByStars: stars is the upper star count that selects the
    /// rank before this one, and name is the value returned.
    /// </summary>
    [Serializable]
    public struct RANK
    {
        public int stars;
        public string name;
    }

    /// <summary>
    /// Stays null until a device authentication succeeds; SetSelectedProfile treats null as "never
    /// signed in" and skips re-authenticating.
    /// </summary>
    public static string mGameSparksUserId;
    /// <summary>
    /// Holds the exact id string of the last successful authentication, so SetSelectedProfile can
    /// tell whether the selected profile already matches it.
    /// </summary>
    public static string mGameSparksDeviceId;

    /// <summary>
    /// When set to a value from 1 to 10, NeedShowStory shows that story even if its unlock
    /// condition has not been met or it has already been seen. An earlier story whose own condition
    /// is met still takes priority. 0 disables this.
    /// </summary>
    public int gForceDialog = 0;

    private static Game _instance;

    public SpriteRenderer mBackground;
    /// <summary>
    /// Indexed by the level id after GetLevelOverride has mapped it, not by the raw mLevel.
    /// </summary>
    public List<LevelAsset> mLevelDatas;
    public List<Sprite> mAvatarList;
    /// <summary>
    /// GetRankStrByStars scans this list front to back, so the star thresholds are expected in
    /// ascending order.
    /// </summary>
    public List<RANK> mRanks = new List<RANK>();

    public GameObject mGameRoot;
    public GameObject mPixieDustSeeker;
    public Transform mPixieDustTarget;
    public AudioClip mMenuMusic;
    public AudioMixer mAudioMixer;
    public GameCursor mGameCursor;
    /// <summary>
    /// Seconds of running play since the last scored match. ProcessScoreMultiplier resets it, and
    /// Update uses it to decay a large multiplier.
    /// </summary>
    public float mTimeSinceLastMatch = 0.0f;
    public Image mFacebookImg;

    private Evaluator mEvaluator;
    private SpriteRenderer mSelectionHighlight;
    private GameObject mSymbolSelected;

    private PowerupCursor mPowerUpCursor;
    private PlayerStat mPlayerStat;

    private int mLevel;
    /// <summary>
    /// Raised while a swap coroutine is in flight, so the selection and hover handlers ignore
    /// clicks until SwapSymbols clears it.
    /// </summary>
    private bool mIsSwapping;
    private bool mIsRunning;
    /// <summary>
    /// Set once a time or move limit runs out; IsGameRunning then reports false, which stops Update
    /// from ticking or failing again until OnGameStarted clears it.
    /// </summary>
    private bool mIsFailing;
    /// <summary>
    /// Toggled by OnAuto. While set, Update tries a random neighbouring swap every frame.
    /// </summary>
    private bool mAuto;
    /// <summary>
    /// Filled from the STARS_AWARD message and reset to 0 at each level start; it is both shown on
    /// the results menu and stored on the profile.
    /// </summary>
    private int mStarsObtained;
    private bool mGotNewRank;

    private bool mRankingsEnabled;
    private bool mRankingsReady;

    /// <summary>
    /// Allocated with 200 entries in Awake and filled by HandleRemoteUpdate. A level maps through
    /// mLevelOverrides, and the time and move arrays only take effect when their entry is above
    /// zero.
    /// </summary>
    public int[] mLevelOverrides;
    public float[] mTimeReqOverrides;
    public int[] mMoveReqOverrides;


    /// <summary>
    /// Five save slots, each loaded from and saved to its own index; mSettings.mCurProfileId picks
    /// the active one, so it must stay in 0 to 4.
    /// </summary>
    private Profile[] mProfile = new Profile[5];
    private Settings mSettings = new Settings();


    private BuyableInfoList mBuyableInfoList;

    /// <summary>
    /// Countdown in seconds to the next hint shake. Update resets it to 45 after each hint, and any
    /// TILE_POPPED message resets it too.
    /// </summary>
    public float mCheckPossibleMatchTimer = 45.0f;
    public float mCheckForGameOverTimer = 1.0f;
    public float mCheckForGameOverTime = 0.5f;
    /// <summary>
    /// Score multiplier for the current streak; it starts at 1 and ProcessScoreMultiplier raises it
    /// for each match made within 5 seconds of the previous one.
    /// </summary>
    public int mMatchMultiplier = 1;

    /// <summary>
    /// Every profile access in play goes through this index, so changing mCurProfileId (via
    /// SetSelectedProfile) switches which profile gets scores, items and story flags.
    /// </summary>
    public Profile CurProfile
    {
        get { return mProfile[mSettings.mCurProfileId]; }
    }

    public static Game Instance { get { return _instance; } }

    /// <summary>
    /// Allowed reflects the remote "UseGameSparks" flag, while ready means a device authentication
    /// has succeeded. The two are set independently.
    /// </summary>
    public bool IsLeaderboardAllowed()
    {
        return mRankingsEnabled;
    }

    public bool IsLeaderboardReady()
    {
        return mRankingsReady;
    }

    /// <summary>
    /// Keeps a single surviving instance across scene loads. It then wires message handlers, loads
    /// every profile and the settings, and pulls remote overrides before any level starts.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            // A later copy removes itself and returns before registering listeners; OnDestroy's
            // instance check then keeps that copy from saving or unregistering the live instance's
            // handlers.
            Destroy(gameObject);
            return;
        }

        // The buyable list is consulted in UpdateProfileFromStats to mark an item unlocked when
        // the player reaches its minimum level.
        mBuyableInfoList = BuyableInfoList.CreateFromResource("Databases/BuyableData");

        MessageDispatcher.AddListener("SYM_SELECTED", OnSymSelected);
        MessageDispatcher.AddListener("SYM_HOVERED", OnSymHovered);
        MessageDispatcher.AddListener("GAME_START", OnGameStarted, true);
        MessageDispatcher.AddListener("GAME_ON", OnGameOn, true);
        MessageDispatcher.AddListener("TILE_POPPED", OnTilePopped, true);
        MessageDispatcher.AddListener("SYMBOL_POPPED", OnSymbolPopped, true);
        MessageDispatcher.AddListener("SYMBOL_WEB_POPPED", OnSymbolWebPopped, true);
        MessageDispatcher.AddListener("SYMBOL_PIXIEDUST_POPPED", OnSymbolPixiePopped, true);
        MessageDispatcher.AddListener("SYMBOL_DESTROYED", OnSymbolDestroyed, true);
        MessageDispatcher.AddListener("TILE_ROCK_DESTROYED", OnTileRockDestroyed, true);
        MessageDispatcher.AddListener("TILE_GOLD_DESTROYED", OnTileGoldDestroyed, true);
        MessageDispatcher.AddListener("POWERUP_USED", OnPowerUpUsed, true);
        MessageDispatcher.AddListener("STARS_AWARD", OnStarsAwarded, true);

        // The object survives scene changes, so profiles, settings and listeners persist between
        // menus and levels.
        DontDestroyOnLoad(gameObject);
        mPlayerStat = GetComponent<PlayerStat>();

        // Each slot is loaded by its index, matching the index used by Save in OnDestroy and
        // SaveProfile.
        for (int i = 0; i < mProfile.Length; ++i)
        {
            mProfile[i] = new Profile();
            mProfile[i].Load(i);
        }

        mSettings.Load();
        // Settings must be loaded first because ApplySettings reads their volumes, cursor flag,
        // language and current profile id; it also needs mAudioMixer and mGameCursor assigned in
        // the inspector.
        ApplySettings();

        Analytics.CustomEvent("App Started");

        // The arrays must exist before HandleRemoteUpdate writes into them, and they are replaced
        // here, so any values set in the inspector are discarded.
        mLevelOverrides = new int[200];
        mTimeReqOverrides = new float[200];
        mMoveReqOverrides = new int[200];
        HandleRemoteUpdate();

        // Later remote-settings refreshes rerun the same override fill, so changed values apply
        // from the next level lookup.
        RemoteSettings.Updated += HandleRemoteUpdate;
    }

    void Start()
    {
        // Subscribed here rather than in Awake; GsServiceHandler is called whenever the service
        // reports its availability.
        GS.GameSparksAvailable += GsServiceHandler;
    }

    /// <summary>
    /// When the service becomes available, this signs in with a per-profile device id. It sets
    /// mRankingsReady only from the response, so leaderboard use must wait for the callback.
    /// </summary>
    void GsServiceHandler(bool obj)
    {
        if (obj)
        {
            // The id is the device identifier with the profile index appended as text, e.g. an
            // identifier "abc" and profile 2 give "abc2", so each slot gets its own account on the
            // same device.
            new ExtendedDeviceAuthentication()
               .SetId(SystemInfo.deviceUniqueIdentifier + mSettings.mCurProfileId)
               .SetDisplayName(string.Empty)
               .Send((response) =>
               {
                   if (response.HasErrors)
                   {
                       mRankingsReady = false;
                   }
                   else
                   {
                       mGameSparksUserId = response.UserId;
                       // The same composed string is stored so SetSelectedProfile can compare it
                       // against the profile chosen later.
                       mGameSparksDeviceId = SystemInfo.deviceUniqueIdentifier + mSettings.mCurProfileId;
                       mRankingsReady = true;
                   }
               });
        }
    }

    /// <summary>
    /// Reads per-level remote values for indices 0 to 99 and the leaderboard switch. Keys are
    /// "Level{i}", "Level{i}TimeReq" and "Level{i}MoveReq".
    /// </summary>
    private void HandleRemoteUpdate()
    {
        for (int i = 0; i < 100; ++i)
        {
            // Defaults to i, so a level without a remote entry maps to itself.
            int levelOverride = RemoteSettings.GetInt("Level" + i, i);
            // A default of -1 stays non-positive, which makes GetTimeLimit and GetLevelMoves fall
            // back to the level asset's own value.
            float timeReqOverride = RemoteSettings.GetFloat("Level" + i + "TimeReq", -1);
            int moveReqOverride = RemoteSettings.GetInt("Level" + i + "MoveReq", -1);

            mLevelOverrides[i] = levelOverride;
            mTimeReqOverrides[i] = timeReqOverride;
            mMoveReqOverrides[i] = moveReqOverride;
        }

        // Leaderboards stay off unless the remote flag is present and true.
        mRankingsEnabled = RemoteSettings.GetBool("UseGameSparks", false);
    }

    /// <summary>
    /// Maps a played level index to the level data index via the remote table; an empty table
    /// returns the id unchanged.
    /// </summary>
    private int GetLevelOverride(int levelId)
    {
        if (mLevelOverrides.Length <= 0) return levelId;
        if (mLevelOverrides.Length < levelId) return levelId;

        return mLevelOverrides[levelId];
    }

    void OnDestroy()
    {
        // Only the live singleton saves profiles and removes handlers; a duplicate destroyed in
        // Awake never registered any.
        if (_instance != this) return;

        for (int i = 0; i < mProfile.Length; ++i)
        {
            mProfile[i].Save(i);
        }

        MessageDispatcher.RemoveListener("SYM_SELECTED", OnSymSelected);
        MessageDispatcher.RemoveListener("SYM_HOVERED", OnSymHovered);
        MessageDispatcher.RemoveListener("GAME_START", OnGameStarted, true);
        MessageDispatcher.RemoveListener("TILE_POPPED", OnTilePopped, true);
        MessageDispatcher.RemoveListener("SYMBOL_POPPED", OnSymbolPopped, true);
        MessageDispatcher.RemoveListener("SYMBOL_WEB_POPPED", OnSymbolWebPopped, true);
        MessageDispatcher.RemoveListener("SYMBOL_PIXIEDUST_POPPED", OnSymbolPixiePopped, true);
        MessageDispatcher.RemoveListener("SYMBOL_DESTROYED", OnSymbolDestroyed, true);
        MessageDispatcher.RemoveListener("TILE_ROCK_DESTROYED", OnTileRockDestroyed, true);
        MessageDispatcher.RemoveListener("TILE_GOLD_DESTROYED", OnTileGoldDestroyed, true);
        MessageDispatcher.RemoveListener("POWERUP_USED", OnPowerUpUsed, true);
        MessageDispatcher.RemoveListener("GAME_ON", OnGameOn, true);
        MessageDispatcher.RemoveListener("STARS_AWARD", OnStarsAwarded, true);
        RemoteSettings.Updated -= HandleRemoteUpdate;
        GS.GameSparksAvailable -= GsServiceHandler;
    }

    /// <summary>
    /// Merges one finished run into the current profile. It adds score and gold, keeps the best
    /// time or move count for the level, stores stars and high score, and advances the max level
    /// only when the frontier level was played.
    /// </summary>
    public void UpdateProfileFromStats()
    {
        CurProfile.IncScore(mPlayerStat.GetScore());
        CurProfile.IncGold(mPlayerStat.GetGoldTiles());
        // Gold from gold tiles and gold from coins both go into the same profile total.
        CurProfile.IncGold(mPlayerStat.GetGoldCoins());

        if (CurProfile.mMode == Profile.MODES.M_TIMED)
        {
            // A stored value of 0 means no result yet, so the first finish always records; after
            // that only a smaller time replaces it, e.g. stored 80 s and a new 65 s gives 65 s.
            if (mPlayerStat.GetTimeUsed() < CurProfile.GetTime(mLevel) || CurProfile.GetTime(mLevel) == 0)
            {
                CurProfile.SetTime(mLevel, mPlayerStat.GetTimeUsed());
            }
        }
        else if (CurProfile.mMode == Profile.MODES.M_MOVES)
        {
            if (mPlayerStat.GetMoves() < CurProfile.GetMoves(mLevel) || CurProfile.GetMoves(mLevel) == 0)
            {
                CurProfile.SetMoves(mLevel, mPlayerStat.GetMoves());
            }
        }

        // Stars are overwritten with this run's count rather than compared with the previous best.
        CurProfile.SetStar(mLevel, mStarsObtained);

        if (mPlayerStat.GetScore() > CurProfile.GetHighScore(mLevel))
        {
            CurProfile.SetHighScore(mLevel, mPlayerStat.GetScore());
        }

        // Progress only moves when the level just played is the highest reached, so replaying an
        // earlier level never advances mMaxLevel.
        if (CurProfile.mMaxLevel == mLevel)
        {
            CurProfile.IncMaxLevel();

            // Level indices are zero-based: 0 is the first level, 49 the fiftieth, and 99 or above
            // counts as finishing the game.
            if (mLevel == 0)
                SteamAchievements.FinishedFirstGame();

            if (mLevel == 49)
                SteamAchievements.BeatHalfTheGame();

            if (mLevel >= 99)
                SteamAchievements.FinishedGame();

            // Marks at most one buyable, the first in list order whose mMinLevel equals the new
            // max level; the break stops further items at the same level.
            for (int i = 0; i < mBuyableInfoList.GetNumItems(); ++i)
            {
                BuyableInfo buyable = mBuyableInfoList.GetItem(i);

                if (buyable.mMinLevel == CurProfile.mMaxLevel)
                {
                    CurProfile.SetNewUnlock(buyable.mUuid);
                    break;
                }
            }
        }

        // Listeners (for example menus) refresh after the profile has been fully updated.
        MessageDispatcher.SendMessage("PROFILE_UPDATED");
    }

    public bool HasNewUnlocks()
    {
        return (CurProfile.HasNewUnlock());
    }

    public int GetNewUnlock()
    {
        return CurProfile.GetNewUnlock();
    }

    public void ClearNewUnlock()
    {
        CurProfile.ClearNewUnlock();
    }



    public void DisableInput()
    {
        Globals.AllowInput = false;
    }


    /// <summary>
    /// Tears down a level. It relies on mPowerUpCursor and mSelectionHighlight, which OnGameStarted
    /// sets, so it must follow at least one game start.
    /// </summary>
    public void ClearGame()
    {
        mIsRunning = false;
        Globals.AllowInput = false;

        // The background sprite was loaded with Resources.Load in OnGameStarted; unloading it here
        // frees that asset before the next level loads its own.
        Resources.UnloadAsset(mBackground.sprite);
        mBackground.sprite = null;

        TileManager.Instance.ClearBonusHover();

        mPlayerStat.Clear();
        mPowerUpCursor.Clear();
        SymbolManager.Instance.Reset();
        TileManager.Instance.Reset();

        mSelectionHighlight.enabled = false;
        mGameRoot.SetActive(false);

    }

    /// <summary>
    /// Waits two seconds of scaled time after a win, pops any remaining symbols again, then opens
    /// the results menu with the stars awarded for this run.
    /// </summary>
    private System.Collections.IEnumerator WaitAndResults()
    {
        yield return new WaitForSeconds(2);
        SymbolManager.Instance.PopAllSymbols();

        MenuResults res = (MenuResults)MenuManager.PushMenu("MenuResults");
        res.SetStarsWon(mStarsObtained);
    }

    /// <summary>
    /// Per-frame driver for a running level: it advances the combo timer, counts play time, checks
    /// the time or move limit, shows hints and runs auto-play. It does nothing once the level has
    /// ended or is failing.
    /// </summary>
    void Update()
    {
        if (!IsGameRunning()) return;
        mTimeSinceLastMatch += Time.deltaTime;

        // A streak above 45 that has gone quiet for more than 5 seconds resets to 1 and announces
        // BIG_COMBO; smaller multipliers are left for ProcessScoreMultiplier to reset on the next
        // match.
        if (mTimeSinceLastMatch > 5.0f && mMatchMultiplier > 45)
        {
            mMatchMultiplier = 1;
            MessageDispatcher.SendMessage("BIG_COMBO");
        }

        // Time used only grows while input is allowed, so pauses and board-locked phases do not
        // count against the time limit.
        if (Globals.AllowInput)
        {
            mPlayerStat.IncTimeUsed(Time.deltaTime);
        }

        // Reaching the limit calls FailGameOver once; after that IsGameRunning is false and this
        // method returns at the top.
        if (CurProfile.mMode == Profile.MODES.M_TIMED)
        {
            if (mPlayerStat.GetTimeUsed() >= GetTimeLimit())
            {
                FailGameOver();
            }
        }
        else if (CurProfile.mMode == Profile.MODES.M_MOVES)
        {
            if (mPlayerStat.GetMoves() >= GetLevelMoves())
            {
                FailGameOver();
            }
        }


        // When the countdown hits zero, it restarts at 45 and the symbol returned by
        // CheckForPossibleMove, the one that could be moved to complete a line, is shaken as a
        // hint.
        if (mSettings.mHints)
        {
            mCheckPossibleMatchTimer -= Time.deltaTime;
            if (mCheckPossibleMatchTimer <= 0)
            {
                mCheckPossibleMatchTimer = 45.0f;

                Symbol s = CheckForPossibleMove();
                if (s)
                {
                    // A busy symbol skips the shake for this cycle, and the early return also
                    // skips auto-play this frame; the timer has already been reset, so the next
                    // hint comes after another 45 seconds.
                    if (s.IsSwapping() || s.IsPendingFall() || s.IsPopping())
                    {
                        return;
                    }

                    s.Shake();
                }
            }
        }

        // Auto-play launches a swap directly without setting mIsSwapping; SwapSymbols rejects
        // symbols that are already swapping, so extra attempts while one is moving are dropped.
        if (mAuto)
        {
            Symbol[] swap = GetRandomPossibleMove();
            if (swap != null)
            {
                // Rejects a pair whose tiles are more than one column or one row apart, so only
                // neighbouring tiles are ever swapped.
                if (swap[1].MyTile.Col > (swap[0].MyTile.Col + 1) || swap[1].MyTile.Col < (swap[0].MyTile.Col - 1) || swap[1].MyTile.Row >(swap[0].MyTile.Row + 1) || swap[1].MyTile.Row < (swap[0].MyTile.Row - 1))
                {
                    return;
                }

                Debug.Log("sym 0: " + swap[0].MyTile.Col + "-" + swap[0].MyTile.Row);
                Debug.Log("sym 1: " + swap[1].MyTile.Col + "-" + swap[1].MyTile.Row);
                StartCoroutine(SwapSymbols(swap[0], swap[1]));
            }
        }
    }

    /// <summary>
    /// Picks a random grid cell and one random occupied orthogonal neighbour. It keeps retrying
    /// while the picked cell has no symbol or no occupied neighbour, and returns null when there is
    /// no tile manager.
    /// </summary>
    private Symbol[] GetRandomPossibleMove()
    {
        if (TileManager.Instance == null) return null;

        while (true)
        {
            List<Symbol> possibles = new List<Symbol>();
            int i = UnityEngine.Random.Range(0, Globals.MAX_ROW);
            int j = UnityEngine.Random.Range(0, Globals.MAX_COL);

            Tile primary;
            Tile t0, t1, t2, t3;
            // A pick on the grid border makes one of the four neighbour lookups fall outside the
            // array; the resulting exception ends the search with null, so auto-play simply waits
            // for a later frame.
            try
            {
                primary = TileManager.Instance.mTileGrid[i, j];
                t0 = TileManager.Instance.mTileGrid[i + 1, j];
                t1 = TileManager.Instance.mTileGrid[i - 1, j];
                t2 = TileManager.Instance.mTileGrid[i, j + 1];
                t3 = TileManager.Instance.mTileGrid[i, j - 1];
            }
            catch
            {
                return null;
            }

            if (t0 && t0.MySymbol)
                possibles.Add(t0.MySymbol);
            if (t1 && t1.MySymbol)
                possibles.Add(t1.MySymbol);
            if (t2 && t2.MySymbol)
                possibles.Add(t2.MySymbol);
            if (t3 && t3.MySymbol)
                possibles.Add(t3.MySymbol);

            // Both the primary and at least one neighbour must hold symbols; otherwise the loop
            // repeats with a fresh random cell.
            if (primary && primary.MySymbol && possibles.Count > 0)
            {
                return (new Symbol[2] { primary.MySymbol, possibles[UnityEngine.Random.Range(0, possibles.Count)] });
            }
        }
    }

    /// <summary>
    /// Called from Update when the time or move limit is reached. Input is blocked and the final
    /// decision is left to CoFailGameOver.
    /// </summary>
    private void FailGameOver()
    {
        // The game keeps counting until the board settles; only Update stops.
        mIsFailing = true;
        Globals.AllowInput = false;

        StartCoroutine(CoFailGameOver());
    }

    /// <summary>
    /// Polls once per second until no symbol is swapping, waiting to fall, falling or popping.
    /// Then, if the level is still running and no win is found, it ends the level as a loss.
    /// </summary>
    private System.Collections.IEnumerator CoFailGameOver()
    {
        bool waiting = true;
        while (waiting)
        {
            waiting = false;
            for (int i = 0; i < SymbolManager.Instance.GetSymbolCount(); ++i)
            {
                Symbol s = SymbolManager.Instance.GetSymbol(i);
                if (s.IsSwapping() || s.IsPendingFall() || s.IsFalling() || s.IsPopping())
                {
                    waiting = true;
                }
            }
            // WaitForSeconds uses scaled time, so while paused (timeScale 0) this polling stalls
            // until the game resumes.
            yield return new WaitForSeconds(1.0f);
        }

        // DoCheckForGameOver ends the level as a win if the last cascade completed every
        // objective, so a board that settles into a win after the limit still counts as won.
        if (mIsRunning && !DoCheckForGameOver())
        {
            mIsRunning = false;
            MessageDispatcher.SendMessage("GAME_END");
            MenuManager.PushMenu("MenuFail");
        }
    }

    /// <summary>
    /// Decides whether the objectives are met. An objective only applies when its required total is
    /// above zero, and it blocks the win while its remaining count from GetReqGoldTiles,
    /// GetReqRocks, GetReqGoldSkulls or GetReqSymbols is above zero. With no objective above zero
    /// the result is true.
    /// </summary>
    private bool CheckForGameOver()
    {
        if (!mIsRunning) return false;

        bool wins = true;
        if (mPlayerStat.GetReqGoldTiles() > 0)
        {
            if (GetReqGoldTiles() > 0)
            {
                wins = false;
            }
        }
        if (mPlayerStat.GetReqRocks() > 0)
        {
            if (GetReqRocks() > 0)
            {
                wins = false;
            }
        }
        if (mPlayerStat.GetReqGoldSkulls() > 0)
        {
            if (GetReqGoldSkulls() > 0)
            {
                wins = false;
            }
        }
        if (mPlayerStat.GetReqSymCount() > 0)
        {
            if (GetReqSymbols() > 0)
            {
                wins = false;
            }
        }

        return wins;
    }

    public void OnSymDoubleClicked(Symbol sym)
    {
        PopSpecial(sym);
    }


    /// <summary>
    /// Handles a drag over another symbol: if a symbol is already selected and the hovered one is
    /// directly above, below, left or right of it, a swap starts. With nothing selected this does
    /// nothing.
    /// </summary>
    void OnSymHovered(IMessage msg)
    {
        bool match = false;
        Tile neighbor;
        GameObject symbolObject = (msg.Data as GameObject);

        if (mIsSwapping) return;

        Symbol symHovered = symbolObject.GetComponent<Symbol>();
        if (mSymbolSelected != null)
        {
            Tile myTile = mSymbolSelected.GetComponent<Symbol>().MyTile;

            // Focus is dropped from the selected tile on every hover, whether or not a swap
            // follows.
            myTile.LostFocus();
            neighbor = TileManager.Instance.GetNeighborUp(myTile);
            if (neighbor != null)
            {
                if (neighbor.MySymbol == symHovered)
                    match = true;
            }

            neighbor = TileManager.Instance.GetNeighborDn(myTile);
            if (neighbor != null)
            {
                if (neighbor.MySymbol == symHovered)
                    match = true;
            }

            neighbor = TileManager.Instance.GetNeighborLt(myTile);
            if (neighbor != null)
            {
                if (neighbor.MySymbol == symHovered)
                    match = true;
            }

            neighbor = TileManager.Instance.GetNeighborRt(myTile);
            if (neighbor != null)
            {
                if (neighbor.MySymbol == symHovered)
                    match = true;
            }
        }

        // The flag is raised before the coroutine runs, so further hover and select messages are
        // ignored until SwapSymbols clears it, including on its early exit.
        if (match)
        {
            mIsSwapping = true;
            StartCoroutine(SwapSymbols(mSymbolSelected.GetComponent<Symbol>(), symHovered));
        }
    }

    /// <summary>
    /// Click handling: a click on a neighbour of the current selection swaps the two, and any other
    /// click moves the selection highlight to the clicked symbol and makes it the new selection.
    /// </summary>
    void OnSymSelected(IMessage msg)
    {
        bool match = false;
        Tile neighbor;
        GameObject symbolObject = (msg.Data as GameObject);

        if (mIsSwapping) return;

        Symbol symSelected = symbolObject.GetComponent<Symbol>();
        if (mSymbolSelected != null)
        {
            Tile myTile = mSymbolSelected.GetComponent<Symbol>().MyTile;

            myTile.LostFocus();
            neighbor = TileManager.Instance.GetNeighborUp(myTile);
            if (neighbor)
            {
                if (neighbor.MySymbol == symSelected)
                    match = true;
            }

            neighbor = TileManager.Instance.GetNeighborDn(myTile);
            if (neighbor)
            {
                if (neighbor.MySymbol == symSelected)
                    match = true;
            }

            neighbor = TileManager.Instance.GetNeighborLt(myTile);
            if (neighbor)
            {
                if (neighbor.MySymbol == symSelected)
                    match = true;
            }

            neighbor = TileManager.Instance.GetNeighborRt(myTile);
            if (neighbor)
            {
                if (neighbor.MySymbol == symSelected)
                    match = true;
            }
        }

        if (match)
        {
            mIsSwapping = true;
            StartCoroutine(SwapSymbols(mSymbolSelected.GetComponent<Symbol>(), symSelected));
        }
        else
        {
            // Clicking the selected symbol itself or a non-adjacent one lands here, so the
            // selection simply moves.
            mSelectionHighlight.transform.position = symbolObject.transform.position;
            mSelectionHighlight.enabled = true;

            mSymbolSelected = symbolObject;
        }
    }

    /// <summary>
    /// Animates two symbols trading places over 0.2 seconds and commits the trade only if it makes
    /// a match or fires a special. Otherwise it swaps them back. The selection and swap flags are
    /// cleared at the end either way.
    /// </summary>
    IEnumerator SwapSymbols(Symbol primary, Symbol secondary)
    {
        // A swap is refused if either symbol is busy, webbed or has no tile; mIsSwapping is
        // cleared here so input is not left locked.
        if (primary.IsPendingFall() || primary.IsPopping() || primary.IsWeb() || primary.IsSwapping() || primary.MyTile == null ||
            secondary.IsPendingFall() || secondary.IsPopping() || secondary.IsWeb() || secondary.MyTile == null || secondary.IsSwapping())
        {
            mIsSwapping = false;
            yield break;
        }

        primary.SetIsSwapping(true);
        secondary.SetIsSwapping(true);
        // During the move the primary symbol is set to the top layer and the secondary is not, so
        // the selected symbol appears over the other; both are set back to top at the end.
        primary.SetLayerTop(true);
        secondary.SetLayerTop(false);

        Vector3 primaryPos = primary.transform.position;
        Vector3 secondaryPos = secondary.transform.position;

        const float time = 0.2f;
        float accumTime = 0;

        Vector3 tmp;
        // accumTime/time can pass 1 on the last frame; Vector3.Lerp clamps its fraction, so each
        // symbol ends exactly on the other's start position. z is forced to 0.
        while (accumTime < time)
        {
            accumTime += Time.deltaTime;
            tmp = Vector3.Lerp(primaryPos, secondaryPos, accumTime / time);
            tmp.z = 0;
            primary.transform.position = tmp;


            tmp = Vector3.Lerp(secondaryPos, primaryPos, accumTime / time);
            tmp.z = 0;
            secondary.transform.position = tmp;

            yield return null;
        }

        // Tile ownership is swapped both ways (symbol to tile and tile to symbol) before checking
        // for wins, so the evaluator sees the new layout.
        Tile t = primary.MyTile;
        primary.MyTile = secondary.MyTile;
        primary.MyTile.MySymbol = primary;
        secondary.MyTile = t;
        secondary.MyTile.MySymbol = secondary;

        // A special symbol fires on being swapped, and that alone makes the move valid even when
        // no line forms.
        bool canStay = false;
        if (PopSpecial(primary))
        {
            canStay = true;
        }
        if (PopSpecial(secondary))
        {
            canStay = true;
        }

        // A valid move costs one move; in move-limited levels this is what Update compares against
        // GetLevelMoves.
        if (mEvaluator.CheckForWins(false) || canStay)
        {
            mPlayerStat.IncMoves();

        }
        else
        {
            // Restores the original tile ownership before animating back, mirroring the forward
            // swap.
            t = primary.MyTile;
            primary.MyTile = secondary.MyTile;
            primary.MyTile.MySymbol = primary;
            secondary.MyTile = t;
            secondary.MyTile.MySymbol = secondary;

            accumTime = 0;
            while (accumTime < time)
            {
                accumTime += Time.deltaTime;

                // If either symbol started popping during the return, the fraction jumps to 1 so
                // both snap to their original positions at once.
                if (primary.IsPopping() || secondary.IsPopping())
                    accumTime = time;

                tmp = Vector3.Lerp(secondaryPos, primaryPos, accumTime / time);
                tmp.z = 0;

                if (primary == null) Debug.Break();
                primary.transform.position = tmp;

                tmp = Vector3.Lerp(primaryPos, secondaryPos, accumTime / time);
                tmp.z = 0;

                if (secondary == null) Debug.Break();
                secondary.transform.position = tmp;
                yield return null;
            }
        }

        // The selection is always cleared after a swap attempt, so the next click starts a fresh
        // selection.
        mSelectionHighlight.enabled = false;
        mSymbolSelected = null;

        primary.SetIsSwapping(false);
        secondary.SetIsSwapping(false);
        mIsSwapping = false;

        primary.SetLayerTop(true);
        secondary.SetLayerTop(true);

        yield return null;
    }

    void OnSymDeSelected(IMessage msg)
    {
        mSelectionHighlight.enabled = false;
    }

    /// <summary>
    /// Builds the list of special symbol ids for which the current profile owns items 1 to 10 and
    /// returns one at random. The profile must own at least one of these items, because an empty
    /// list cannot be indexed.
    /// </summary>
    int GetRandomSpecialId()
    {
        List<int> possibleIds = new List<int>();

        if (CurProfile.HasItem(1))
            possibleIds.Add((int)Symbol.SYM_IDS.S_BOMB2);

        if (CurProfile.HasItem(2))
            possibleIds.Add((int)Symbol.SYM_IDS.S_BOMB3);

        if (CurProfile.HasItem(3))
            possibleIds.Add((int)Symbol.SYM_IDS.S_HLINE1);

        if (CurProfile.HasItem(4))
            possibleIds.Add((int)Symbol.SYM_IDS.S_HLINE2);

        if (CurProfile.HasItem(5))
            possibleIds.Add((int)Symbol.SYM_IDS.S_X1);

        if (CurProfile.HasItem(6))
            possibleIds.Add((int)Symbol.SYM_IDS.S_X2);

        if (CurProfile.HasItem(7))
            possibleIds.Add((int)Symbol.SYM_IDS.S_RANDOM1);

        if (CurProfile.HasItem(8))
            possibleIds.Add((int)Symbol.SYM_IDS.S_RANDOM2);

        if (CurProfile.HasItem(9))
            possibleIds.Add((int)Symbol.SYM_IDS.S_MONEY1);

        if (CurProfile.HasItem(10))
            possibleIds.Add((int)Symbol.SYM_IDS.S_MONEY2);

        // Random.Range with integers excludes the upper bound, so each owned special has equal
        // chance, e.g. three owned items give one third each.
        return possibleIds[UnityEngine.Random.Range(0, possibleIds.Count)];
    }


    /// <summary>
    /// When a symbol flagged by OnWin is destroyed during a running level, this spawns a random
    /// owned special at the same spot and gives it the destroyed symbol's tile.
    /// </summary>
    void OnSymbolDestroyed(IMessage msg)
    {
        Symbol sym = msg.Data as Symbol;

        if (sym.mSpawnBonusInPlace)
        {
            if (mIsRunning)
            {
                // Local position is used because the new special is spawned in the same parent
                // space as the destroyed symbol.
                Vector3 pos = sym.transform.localPosition;
                int specialId = GetRandomSpecialId();

                Symbol newSym = SymbolManager.Instance.SpawnSpecialSymbol(pos.x, pos.y, specialId);
                newSym.MyTile = sym.MyTile;
                // With no tile to take over, the new special is dropped instead of being placed.
                if (newSym.MyTile == null)
                {
                    newSym.Drop();
                }
                else
                {
                    newSym.MyTile.MySymbol = newSym;
                }
                // The destroyed symbol lets go of its tile so the new special is its only
                // occupant.
                sym.MyTile = null;
            }
        }
    }

    /// <summary>
    /// Scores a cluster reported by the Evaluator. It bumps the multiplier once per cluster, gives
    /// each symbol points not yet blipped, and marks where a bonus special should appear when the
    /// symbol is destroyed.
    /// </summary>
    public void OnWin(List<Symbol> matches)
    {
        bool foundBadItemInCluster = false;
        bool spawnedGood = false;

        // Clusters longer than three flag their second symbol to leave a bonus behind; this also
        // multiplies every symbol's points by 5 below.
        if (matches.Count > 3)
        {
            matches[1].mSpawnBonusInPlace = true;
            spawnedGood = true;
        }

        foreach (Symbol s in matches)
        {
            if (s.mSpawnedBlip == false)
            {
                // The multiplier rises at most once per cluster: only the first symbol that has
                // not yet blipped triggers it.
                if (!foundBadItemInCluster)
                {
                    ProcessScoreMultiplier();
                    foundBadItemInCluster = true;
                }

                s.mSpawnedBlip = true;
                int amt;

                // A symbol counted in more than one line is worth 50 base points. In a cluster of
                // three or fewer each such symbol is flagged to spawn a bonus, since spawnedGood
                // stays false.
                if (s.mIsUsedMoreThanOnce)
                {
                    if (!spawnedGood)
                    {
                        s.mSpawnBonusInPlace = true;
                    }
                    amt = 50;
                }
                else
                {
                    amt = 1;
                }

                if (matches.Count > 3)
                {
                    amt *= 5;
                }

                BlipManager.Instance.SpawnBlip(s.transform.position, amt, mMatchMultiplier);
                // Points added are amt times the multiplier; e.g. a 4-symbol cluster at multiplier
                // 2 gives an ordinary symbol 1*5*2 = 10 and a shared symbol 50*5*2 = 500.
                mPlayerStat.IncScore(amt * mMatchMultiplier);
            }
        }
    }

    /// <summary>
    /// Raises the multiplier when this match comes within 5 seconds of the last one, otherwise
    /// restarts it at 1, and always restarts the gap timer. E.g. matches 2 s and 3 s apart go 1, 2,
    /// 3, and a 6 s gap drops back to 1.
    /// </summary>
    void ProcessScoreMultiplier()
    {
        if (mTimeSinceLastMatch < 5.0f)
        {
            mMatchMultiplier++;
        }
        else
        {
            mMatchMultiplier = 1;
        }

        mTimeSinceLastMatch = 0;
    }

    /// <summary>
    /// Looks for a move that would complete a line of three by scanning each row for a run of
    /// exactly two equal matchable symbols. When the run ends, it checks nearby cells that could be
    /// moved in. Returns the first such symbol, or null when none is found or there is no tile
    /// manager.
    /// </summary>
    private Symbol CheckForPossibleMove()
    {
        Symbol matchAhead;
        if (TileManager.Instance == null) return null;

        // Keep track of what we're looking for
        Symbol.SYM_IDS targetId = Symbol.SYM_IDS.S_EMPTY;
        Tile[,] tiles = TileManager.Instance.mTileGrid;
        Symbol s;
        Symbol matchSame, matchUp, matchDn;
        int symbolCount = 0;

        // The outer loop walks rows and the inner loop columns, so runs are found horizontally;
        // the run counter restarts at each row.
        for (int j = 0; j < Globals.MAX_ROW; ++j)
        {
            symbolCount = 0;
            for (int i = 0; i < Globals.MAX_COL; ++i)
            {
                // A missing tile, an empty tile and an unmatchable symbol all break the current
                // run. If that run had exactly two, the cell three columns back and the cells
                // above and below it are checked for a match.
                if (tiles[i, j] == null)
                {
                    if (symbolCount == 2)
                    {
                        matchSame = GetMatch(i - 3, j, targetId);
                        matchUp = GetMatch(i - 3, j - 1, targetId);
                        matchDn = GetMatch(i - 3, j + 1, targetId);

                        if (matchSame != null) return matchSame;
                        if (matchUp != null) return matchUp;
                        if (matchDn != null) return matchDn;
                    }
                    symbolCount = 0;
                    continue;
                }

                s = TileManager.Instance.mTileGrid[i, j].MySymbol;
                if (s == null)
                {
                    if (symbolCount == 2)
                    {
                        matchSame = GetMatch(i - 3, j, targetId);
                        matchUp = GetMatch(i - 3, j - 1, targetId);
                        matchDn = GetMatch(i - 3, j + 1, targetId);

                        if (matchSame != null) return matchSame;
                        if (matchUp != null) return matchUp;
                        if (matchDn != null) return matchDn;
                    }
                    symbolCount = 0;
                    continue;
                }

                // Busy, webbed or unmatchable symbols, or symbols on tiles that cannot be matched,
                // end the run just like an empty cell.
                if (s.IsPendingFall() || s.IsPopping() || s.IsWeb() || !s.CanBeMatched() || !s.MyTile.CanBeMatched())
                {
                    if (symbolCount == 2)
                    {
                        matchSame = GetMatch(i - 3, j, targetId);
                        matchUp = GetMatch(i - 3, j - 1, targetId);
                        matchDn = GetMatch(i - 3, j + 1, targetId);

                        if (matchSame != null) return matchSame;
                        if (matchUp != null) return matchUp;
                        if (matchDn != null) return matchDn;
                    }
                    symbolCount = 0;
                    continue;
                }

                // S_EMPTY never extends a run, so a run only grows on a real symbol id equal to
                // the previous cell's.
                if (s.mSymbolId == targetId && s.mSymbolId != Symbol.SYM_IDS.S_EMPTY)
                {
                    symbolCount++;
                }
                else
                {
                    // A different symbol ends a run of two, and both ends are probed. For example,
                    // a row of A A B A reaches column 2 with a count of 2, the probes behind fall
                    // off the grid and return null, and GetMatch on column 3 finds the A that
                    // could move into column 2.
                    if (symbolCount == 2)
                    {
                        matchSame = GetMatch(i - 3, j, targetId);
                        matchUp = GetMatch(i - 3, j - 1, targetId);
                        matchDn = GetMatch(i - 3, j + 1, targetId);

                        if (matchSame != null) return matchSame;
                        if (matchUp != null) return matchUp;
                        if (matchDn != null) return matchDn;

                        // The probes ahead look one cell past the breaking cell and directly above
                        // and below it, i.e. symbols that could be moved into the breaking column.
                        matchAhead = GetMatch(i + 1, j, targetId);
                        matchUp = GetMatch(i, j - 1, targetId);
                        matchDn = GetMatch(i, j + 1, targetId);

                        if (matchAhead != null) return matchAhead;
                        if (matchUp != null) return matchUp;
                        if (matchDn != null) return matchDn;
                    }
                    // The breaking symbol starts a new run of one, and targetId moves to its id.
                    symbolCount = 1;
                }
                targetId = s.mSymbolId;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the symbol at a cell only if the cell is on the grid, has a tile and a symbol of the
    /// given id, and that symbol is free to match; otherwise it returns null. Off-grid coordinates
    /// are rejected before any array access.
    /// </summary>
    private Symbol GetMatch(int col, int row, Symbol.SYM_IDS id)
    {
        Tile[,] tiles = TileManager.Instance.mTileGrid;

        if (col < 0 || col >= Globals.MAX_COL) return null;
        if (row < 0 || row >= Globals.MAX_ROW) return null;
        Debug.Log(col + "-" + row);
        if (tiles[col, row] == null) return null;


        if (tiles[col, row].MySymbol == null) return null;

        if (tiles[col, row].MySymbol.mSymbolId == id)
        {
            Symbol s = tiles[col, row].MySymbol;

            if (s.IsPendingFall() || s.IsPopping() || s.IsWeb() || !s.CanBeMatched() || !s.MyTile.CanBeMatched())
            {
                return null;
            }
            return s;
        }
        return null;
    }

    private Symbol GetMatchPossible(int col, int row, Symbol.SYM_IDS id)
    {
        Tile[,] tiles = TileManager.Instance.mTileGrid;

        if (tiles[col - 3, row - 1] != null && tiles[col - 3, row - 1].MySymbol != null && tiles[col - 3, row - 1].MySymbol.mSymbolId == id)
        {
            return tiles[col - 3, row - 1].MySymbol;
        }
        if (tiles[col - 3, row + 1] != null && tiles[col - 3, row + 1].MySymbol != null && tiles[col - 3, row + 1].MySymbol.mSymbolId == id)
        {
            return tiles[col - 3, row + 1].MySymbol;
        }
        if (tiles[col - 3, row] != null && tiles[col - 3, row].MySymbol != null && tiles[col - 3, row + 1].MySymbol.mSymbolId == id)
        {
            return tiles[col - 3, row + 1].MySymbol;
        }

        if (tiles[col - 3, row - 1] != null && tiles[col - 3, row - 1].MySymbol != null && tiles[col - 3, row - 1].MySymbol.mSymbolId == id)
        {
            return tiles[col - 3, row - 1].MySymbol;
        }
        if (tiles[col - 3, row + 1] != null && tiles[col - 3, row + 1].MySymbol != null && tiles[col - 3, row + 1].MySymbol.mSymbolId == id)
        {
            return tiles[col - 3, row + 1].MySymbol;
        }
        return null;
    }

    /// <summary>
    /// Fires a special symbol's effect and reports whether it did. Normal symbols and symbols that
    /// are already popping or waiting to fall return false, so SwapSymbols and PopTileFromSpecial
    /// treat them as ordinary.
    /// </summary>
    private bool PopSpecial(Symbol s)
    {
        if (s.IsPopping())
        {
            return false;
        }

        if (s.IsPendingFall())
        {
            return false;
        }

        // S_BOMB2 and S_BOMB3 share the larger blast; every other listed special has its own
        // pattern.
        switch (s.mSymbolId)
        {
            case Symbol.SYM_IDS.S_BOMB1:
                {
                    PopSpecialBomb(s);
                    return true;
                }
            case Symbol.SYM_IDS.S_BOMB2:
            case Symbol.SYM_IDS.S_BOMB3:
                {
                    PopSpecialBomb2(s);
                    return true;
                }
            case Symbol.SYM_IDS.S_HLINE1:
                {
                    PopSpecialHLine1(s);
                    return true;
                }
            case Symbol.SYM_IDS.S_HLINE2:
                {
                    PopSpecialHLine2(s);
                    return true;
                }
            case Symbol.SYM_IDS.S_X1:
                {
                    PopSpecialX1(s);
                    return true;
                }
            case Symbol.SYM_IDS.S_X2:
                {
                    PopSpecialX2(s);
                    return true;
                }
            case Symbol.SYM_IDS.S_RANDOM1:
                {
                    PopSpecialRandom1(s);
                    return true;
                }
            case Symbol.SYM_IDS.S_RANDOM2:
                {
                    PopSpecialRandom2(s);
                    return true;
                }
            case Symbol.SYM_IDS.S_MONEY1:
                {
                    PopSpecialMoney1(s);
                    return true;
                }
            case Symbol.SYM_IDS.S_MONEY2:
                {
                    PopSpecialMoney2(s);
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// Small coin special. It pops its own tile for 10 points times the multiplier, then awards 10
    /// to 19 coins times the multiplier, with a yellow blip scattered up to 30 units around the
    /// symbol.
    /// </summary>
    private void PopSpecialMoney1(Symbol s)
    {
        ProcessScoreMultiplier();

        if (s.MyTile != null)
        {
            s.MyTile.Pop(true);
            BlipManager.Instance.SpawnBlip(s.transform.position, 10, mMatchMultiplier);
            mPlayerStat.IncScore(10 * mMatchMultiplier);
        }

        // Integer Random.Range excludes the top, so val is 10 to 19; at multiplier 3 a roll of 12
        // gives 36 coins.
        int val = UnityEngine.Random.Range(10, 20);
        BlipManager.Instance.SpawnBlip(s.transform.position + new Vector3(UnityEngine.Random.Range(-30f, 30f), UnityEngine.Random.Range(-30f, 30f)), val, mMatchMultiplier, Color.yellow);
        mPlayerStat.IncGoldCoins(val * mMatchMultiplier);
        AudioManager.Instance.PlayCoinWin();
    }

    /// <summary>
    /// Large coin special: same own-tile score as the small one, but 30 to 49 coins that ignore the
    /// multiplier, shown with a multiplier of 1.
    /// </summary>
    private void PopSpecialMoney2(Symbol s)
    {
        ProcessScoreMultiplier();

        if (s.MyTile != null)
        {
            s.MyTile.Pop(true);
            BlipManager.Instance.SpawnBlip(s.transform.position, 10, mMatchMultiplier);
            mPlayerStat.IncScore(10 * mMatchMultiplier);
        }
        int val = UnityEngine.Random.Range(30, 50);
        BlipManager.Instance.SpawnBlip(s.transform.position + new Vector3(UnityEngine.Random.Range(-30f, 30f), UnityEngine.Random.Range(-30f, 30f)), val, 1, Color.yellow);
        mPlayerStat.IncGoldCoins(val);
        AudioManager.Instance.PlayCoinWin();
    }

    /// <summary>
    /// Strikes three random tiles with lightning, popping each through PopTileFromSpecial, so
    /// specials hit this way fire as well.
    /// </summary>
    private void PopSpecialRandom1(Symbol s)
    {
        TileManager tm = TileManager.Instance;

        ProcessScoreMultiplier();

        if (s.MyTile != null)
        {
            s.MyTile.Pop(true);
            BlipManager.Instance.SpawnBlip(s.transform.position, 10, mMatchMultiplier);
            mPlayerStat.IncScore(10 * mMatchMultiplier);
        }

        Tile t;
        // Each strike gets up to 10 random picks to find a cell with a tile, and stops at the
        // first one. A strike that misses all 10 picks does nothing, and a tile may be struck more
        // than once.
        for (int i = 0; i < 3; ++i)
        {
            for (int j = 0; j < 10; ++j)
            {

                t = tm.mTileGrid[UnityEngine.Random.Range(0, Globals.MAX_COL), UnityEngine.Random.Range(0, Globals.MAX_ROW)];
                if (t != null)
                {
                    PopTileFromSpecial(t);

                    GameObject bolt = LightningManager.Instance.GetBolt();
                    bolt.transform.localPosition = t.transform.localPosition;
                    bolt.SetActive(true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same lightning pattern as the first random special, with six strikes instead of three.
    /// </summary>
    private void PopSpecialRandom2(Symbol s)
    {
        TileManager tm = TileManager.Instance;

        ProcessScoreMultiplier();

        if (s.MyTile != null)
        {
            s.MyTile.Pop(true);
            BlipManager.Instance.SpawnBlip(s.transform.position, 10, mMatchMultiplier);
            mPlayerStat.IncScore(10 * mMatchMultiplier);
        }

        Tile t;
        for (int i = 0; i < 6; ++i)
        {
            for (int j = 0; j < 10; ++j)
            {

                t = tm.mTileGrid[UnityEngine.Random.Range(0, Globals.MAX_COL), UnityEngine.Random.Range(0, Globals.MAX_ROW)];
                if (t != null)
                {
                    PopTileFromSpecial(t);

                    GameObject bolt = LightningManager.Instance.GetBolt();
                    bolt.transform.localPosition = t.transform.localPosition;
                    bolt.SetActive(true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Pops two tiles along each of the four diagonals from the symbol's tile.
    /// </summary>
    private void PopSpecialX1(Symbol s)
    {
        TileManager tm = TileManager.Instance;
        // The starting tile is kept before popping, so the diagonal walks start from where the
        // symbol sat.
        Tile curTile = s.MyTile;

        ProcessScoreMultiplier();

        if (s.MyTile != null)
        {
            s.MyTile.Pop(true);
            BlipManager.Instance.SpawnBlip(s.transform.position, 10, mMatchMultiplier);
            mPlayerStat.IncScore(10 * mMatchMultiplier);
        }
        // Each step walks from the previous neighbour, so the second pop is two cells out on the
        // same diagonal; a null step is ignored by PopTileFromSpecial.
        Tile t = tm.GetNeighborUpRt(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborUpRt(t);
        PopTileFromSpecial(t);

        t = tm.GetNeighborUpLt(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborUpLt(t);
        PopTileFromSpecial(t);

        t = tm.GetNeighborDnRt(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborDnRt(t);
        PopTileFromSpecial(t);

        t = tm.GetNeighborDnLt(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborDnLt(t);
        PopTileFromSpecial(t);
    }

    /// <summary>
    /// Pops up to sixteen tiles along each diagonal, one initial step plus fifteen more.
    /// </summary>
    private void PopSpecialX2(Symbol s)
    {
        TileManager tm = TileManager.Instance;
        Tile curTile = s.MyTile;

        ProcessScoreMultiplier();

        if (s.MyTile != null)
        {
            s.MyTile.Pop(true);
            BlipManager.Instance.SpawnBlip(s.transform.position, 10, mMatchMultiplier);
            mPlayerStat.IncScore(10 * mMatchMultiplier);
        }
        Tile t = tm.GetNeighborUpRt(curTile);
        PopTileFromSpecial(t);
        for (int i = 0; i < 15; ++i)
        {
            t = tm.GetNeighborUpRt(t);
            PopTileFromSpecial(t);
        }

        t = tm.GetNeighborUpLt(curTile);
        PopTileFromSpecial(t);
        for (int i = 0; i < 15; ++i)
        {
            t = tm.GetNeighborUpLt(t);
            PopTileFromSpecial(t);
        }

        t = tm.GetNeighborDnRt(curTile);
        PopTileFromSpecial(t);
        for (int i = 0; i < 15; ++i)
        {
            t = tm.GetNeighborDnRt(t);
            PopTileFromSpecial(t);
        }

        t = tm.GetNeighborDnLt(curTile);
        PopTileFromSpecial(t);
        for (int i = 0; i < 15; ++i)
        {
            t = tm.GetNeighborDnLt(t);
            PopTileFromSpecial(t);
        }
    }

    /// <summary>
    /// Pops two tiles to the left and two to the right of the symbol's tile along its row.
    /// </summary>
    private void PopSpecialHLine1(Symbol s)
    {
        TileManager tm = TileManager.Instance;
        Tile curTile = s.MyTile;

        ProcessScoreMultiplier();

        if (s.MyTile != null)
        {
            s.MyTile.Pop(true);
            BlipManager.Instance.SpawnBlip(s.transform.position, 10, mMatchMultiplier);
            mPlayerStat.IncScore(10 * mMatchMultiplier);
        }

        Tile t = tm.GetNeighborLt(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborLt(t);
        PopTileFromSpecial(t);

        t = tm.GetNeighborRt(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborRt(t);
        PopTileFromSpecial(t);
    }

    /// <summary>
    /// Pops up to sixteen tiles each way along the row: one first step plus fifteen more on each
    /// side.
    /// </summary>
    private void PopSpecialHLine2(Symbol s)
    {
        TileManager tm = TileManager.Instance;
        Tile curTile = s.MyTile;

        ProcessScoreMultiplier();

        if (s.MyTile != null)
        {
            s.MyTile.Pop(true);
            BlipManager.Instance.SpawnBlip(s.transform.position, 10, mMatchMultiplier);
            mPlayerStat.IncScore(10 * mMatchMultiplier);
        }

        Tile t = tm.GetNeighborLt(curTile);
        PopTileFromSpecial(t);
        for (int i = 0; i < 15; ++i)
        {
            t = tm.GetNeighborLt(t);
            PopTileFromSpecial(t);
        }

        t = tm.GetNeighborRt(curTile);
        PopTileFromSpecial(t);
        for (int i = 0; i < 15; ++i)
        {
            t = tm.GetNeighborRt(t);
            PopTileFromSpecial(t);
        }
    }

    /// <summary>
    /// Clears the eight cells around the tile, then the three outer cells beyond each diagonal
    /// corner. The result is a 5x5 square missing only the four cells two steps straight up, down,
    /// left and right, 20 pops besides the centre.
    /// </summary>
    private void PopSpecialBomb2(Symbol s)
    {
        TileManager tm = TileManager.Instance;
        Tile curTile = s.MyTile;

        ProcessScoreMultiplier();

        if (s.MyTile != null)
        {
            s.MyTile.Pop(true);
            BlipManager.Instance.SpawnBlip(s.transform.position, 10, mMatchMultiplier);
            mPlayerStat.IncScore(10 * mMatchMultiplier);
        }

        Tile t = tm.GetNeighborUp(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborDn(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborLt(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborRt(curTile);
        PopTileFromSpecial(t);

        // From each diagonal corner, the cells further out vertically, horizontally and diagonally
        // are popped, so the four corners of the 5x5 square are covered.
        t = tm.GetNeighborUpRt(curTile);
        PopTileFromSpecial(t);

        Tile tt = tm.GetNeighborUp(t);
        PopTileFromSpecial(tt);
        tt = tm.GetNeighborRt(t);
        PopTileFromSpecial(tt);
        tt = tm.GetNeighborUpRt(t);
        PopTileFromSpecial(tt);


        t = tm.GetNeighborDnRt(curTile);
        PopTileFromSpecial(t);

        tt = tm.GetNeighborDn(t);
        PopTileFromSpecial(tt);
        tt = tm.GetNeighborRt(t);
        PopTileFromSpecial(tt);
        tt = tm.GetNeighborDnRt(t);
        PopTileFromSpecial(tt);

        t = tm.GetNeighborUpLt(curTile);
        PopTileFromSpecial(t);

        tt = tm.GetNeighborUp(t);
        PopTileFromSpecial(tt);
        tt = tm.GetNeighborLt(t);
        PopTileFromSpecial(tt);
        tt = tm.GetNeighborUpLt(t);
        PopTileFromSpecial(tt);


        t = tm.GetNeighborDnLt(curTile);
        PopTileFromSpecial(t);

        tt = tm.GetNeighborDn(t);
        PopTileFromSpecial(tt);
        tt = tm.GetNeighborLt(t);
        PopTileFromSpecial(tt);
        tt = tm.GetNeighborDnLt(t);
        PopTileFromSpecial(tt);
    }

    /// <summary>
    /// Pops the eight tiles around the symbol's tile, a 3x3 blast.
    /// </summary>
    private void PopSpecialBomb(Symbol s)
    {
        TileManager tm = TileManager.Instance;
        Tile curTile = s.MyTile;

        ProcessScoreMultiplier();

        if (s.MyTile != null)
        {
            s.MyTile.Pop(true);
            BlipManager.Instance.SpawnBlip(s.transform.position, 10, mMatchMultiplier);
            mPlayerStat.IncScore(10 * mMatchMultiplier);
        }

        Tile t = tm.GetNeighborUp(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborDn(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborLt(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborRt(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborUpRt(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborDnRt(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborUpLt(curTile);
        PopTileFromSpecial(t);
        t = tm.GetNeighborDnLt(curTile);
        PopTileFromSpecial(t);
    }

    /// <summary>
    /// Switching power-up cursor drops any current selection, so the next click is handled by the
    /// new cursor mode rather than finishing a swap.
    /// </summary>
    public void ChangePowerUpCursor(PowerupCursor.TYPE t, int version)
    {
        mSelectionHighlight.enabled = false;
        mSymbolSelected = null;


        mPowerUpCursor.SetCursorType(t, version);
    }

    /// <summary>
    /// Power-up version of the lightning: it makes up to 50 random picks, skips cells with no tile
    /// or no symbol, and strikes until six symbols have been hit. With few occupied tiles it may
    /// strike fewer than six.
    /// </summary>
    public void DoBoltPowerUp()
    {
        TileManager tm = TileManager.Instance;
        Tile t;
        int itemCount = 0;
        for (int i = 0; i < 50; ++i)
        {
            t = tm.mTileGrid[UnityEngine.Random.Range(0, Globals.MAX_COL), UnityEngine.Random.Range(0, Globals.MAX_ROW)];
            if (t == null)
            {
                continue;
            }
            if (t.MySymbol == null)
            {
                continue;
            }

            itemCount++;

            PopTileFromSpecial(t);

            GameObject bolt = LightningManager.Instance.GetBolt();
            bolt.transform.localPosition = t.transform.localPosition;
            bolt.SetActive(true);

            if (itemCount >= 6)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Pops one tile hit by a special blast and scores it; a null tile is ignored, so blast walks
    /// can run off the grid.
    /// </summary>
    public void PopTileFromSpecial(Tile t)
    {
        if (t == null) return;
        if (t.MySymbol != null)
        {
            // A special caught in a blast fires its own effect too, which chains across the board,
            // and is worth 10 times the multiplier rather than 1.
            if (PopSpecial(t.MySymbol))
            {
                t.Pop();
                BlipManager.Instance.SpawnBlip(t.MySymbol.transform.position, 10, mMatchMultiplier);
                mPlayerStat.IncScore(10 * mMatchMultiplier);
                return;
            }
        }
        // Ordinary tiles are popped and score 1 times the multiplier only when a symbol remains on
        // the tile after the pop.
        t.Pop();
        if (t.MySymbol != null)
        {
            BlipManager.Instance.SpawnBlip(t.MySymbol.transform.position, 1, mMatchMultiplier);
            mPlayerStat.IncScore(mMatchMultiplier);
        }
    }

    public void SetLevel(int lvl)
    {
        mLevel = lvl;
    }

    /// <summary>
    /// Counts a broken rock, plays its sound and checks whether that completed the level's
    /// objectives. Ignored once the level is no longer running.
    /// </summary>
    void OnTileRockDestroyed(IMessage msg)
    {
        if (!mIsRunning) return;

        mPlayerStat.IncRock();

        AudioManager.Instance.PlayBlockBreak();

        DoCheckForGameOver();
    }

    /// <summary>
    /// Counts a destroyed gold tile toward the gold objective and checks for a win; also ignored
    /// after the level stops.
    /// </summary>
    void OnTileGoldDestroyed(IMessage msg)
    {
        if (!mIsRunning) return;

        mPlayerStat.IncGoldTiles();

        AudioManager.Instance.PlayCoinWin();

        DoCheckForGameOver();
    }

    /// <summary>
    /// Any popped tile postpones the next hint by resetting the 45-second countdown.
    /// </summary>
    void OnTilePopped(IMessage msg)
    {
        mCheckPossibleMatchTimer = 45.0f;
    }

    /// <summary>
    /// Plays the symbol's own pop sound, counts it by id, and checks for a win after every pop.
    /// </summary>
    void OnSymbolPopped(IMessage msg)
    {
        if (!mIsRunning) return;

        Symbol s = msg.Data as Symbol;
        AudioManager.Instance.PlaySymbolPopped(s.GetPopSound());

        // Per-id counts feed GetReqSymbols and GetReqGoldSkulls, which compare them against the
        // level's required totals.
        mPlayerStat.IncSymbol((int)s.mSymbolId);

        DoCheckForGameOver();
    }

    /// <summary>
    /// Ends the level as a win when CheckForGameOver passes. It stops the run, blocks input,
    /// announces GAME_END, pops the board, starts WaitAndResults and clears the swap state. Returns
    /// true only in that case, which CoFailGameOver uses to tell win from loss.
    /// </summary>
    private bool DoCheckForGameOver()
    {
        if (!mIsRunning) return false;

        if (CheckForGameOver())
        {
            mIsRunning = false;
            Globals.AllowInput = false;
            MessageDispatcher.SendMessage("GAME_END");

            // All symbols are popped immediately, and WaitAndResults pops again after its
            // two-second wait before showing results.
            SymbolManager.Instance.PopAllSymbols();

            StartCoroutine(WaitAndResults());

            mSelectionHighlight.enabled = false;

            mIsSwapping = false;
            return true;
        }
        return false;
    }

    void OnSymbolWebPopped(IMessage msg)
    {
    }

    /// <summary>
    /// Sends a pixie-dust effect from the popped symbol toward the target and charges the current
    /// profile's power-up meters by type.
    /// </summary>
    void OnSymbolPixiePopped(IMessage msg)
    {
        Symbol s = msg.Data as Symbol;
        GameObject go = Instantiate(mPixieDustSeeker, s.transform.position, Quaternion.identity);
        go.GetComponent<PixieDustSeeker>().SetTarget(mPixieDustTarget.position);

        // Each pop adds 0.1 to the single meter, 0.075 to web and 0.05 to both rock and random;
        // e.g. ten pops give the single meter 1.0 and the rock meter 0.5. Other slots are left
        // unchanged.
        for (int i = 0; i < mProfile[mSettings.mCurProfileId].mPixieDustValue.Length; i++)
        {
            if (i == (int)PowerupCursor.TYPE.T_SINGLE)
            {
                mProfile[mSettings.mCurProfileId].mPixieDustValue[i] += 0.1f;
            }
            else if (i == (int)PowerupCursor.TYPE.T_WEB)
            {
                mProfile[mSettings.mCurProfileId].mPixieDustValue[i] += 0.075f;
            }
            else if (i == (int)PowerupCursor.TYPE.T_ROCK)
            {
                mProfile[mSettings.mCurProfileId].mPixieDustValue[i] += 0.05f;
            }
            else if (i == (int)PowerupCursor.TYPE.T_RANDOM)
            {
                mProfile[mSettings.mCurProfileId].mPixieDustValue[i] += 0.05f;
            }
        }
    }

    /// <summary>
    /// Only shows the game root; ClearGame hides it again when a level is torn down.
    /// </summary>
    void OnGameOn(IMessage msg)
    {
        mGameRoot.SetActive(true);
    }

    void OnGameOff(IMessage msg)
    {
        mGameRoot.SetActive(false);
    }

    /// <summary>
    /// True only while a level is in play and not already counting down to a loss.
    /// </summary>
    public bool IsGameRunning() { return mIsRunning && !mIsFailing; }

    /// <summary>
    /// Prepares a level. It resets run flags, looks up the scene's Evaluator and power-up cursor,
    /// caches the selection highlight, hooks scoring to the evaluator, and then builds the board
    /// from the level data chosen through the remote override map.
    /// </summary>
    void OnGameStarted(IMessage msg)
    {
        mIsRunning = true;
        mIsFailing = false;
        mStarsObtained = 0;

        mEvaluator = FindObjectOfType<Evaluator>();

        // The highlight is looked up by object name once and kept for later levels.
        if (mSelectionHighlight == null)
        {
            mSelectionHighlight = GameObject.Find("Selection").GetComponent<SpriteRenderer>();
        }

        mPowerUpCursor = FindObjectOfType<PowerupCursor>();
        // OnWin is added as a listener each time a level starts.
        mEvaluator.OnWin.AddListener(OnWin);

        // Load Props for this level
        LevelAsset level = mLevelDatas[GetLevelOverride(mLevel)];
        // The background sprite is loaded by numeric id from Resources, and ClearGame unloads it
        // at level end.
        mBackground.sprite = Resources.Load<Sprite>("Backgrounds/Background" + level.mBackgroundId);
        SymbolManager.Instance.SetSymbols(level.SymbolsUsed);
        // The grid must exist before SetupRequirements, which scans it to count gold tiles, gold
        // skulls and rocks.
        TileManager.Instance.CreateGrid(level.Tiles, level.Symbols, level.GoldTiles, level.RockTiles);

        SetupRequirements(level.Objectives);

        // Logs the raw level index (not the overridden one) and the profile's current gold.
        Analytics.CustomEvent("Level Started", new Dictionary<string, object>(){
            {"level id", mLevel}, {"coins" ,CurProfile.mGold}});
    }

    /// <summary>
    /// Reads a level's objective string and sets the required totals on the player stats. Gold
    /// tiles, gold skulls and rocks are flags: a value of 1 means "all of these on the board", and
    /// the actual number is counted from the grid.
    /// </summary>
    private void SetupRequirements(string strObjectives)
    {
        int reqCountTotal, reqSymbolType;
        int reqGoldTiles, reqGoldSkulls, reqRocks;
        int foundGoldTiles, foundGoldSkulls, foundRocks;

        foundGoldTiles = 0;
        foundGoldSkulls = 0;
        foundRocks = 0;

        // Expects at least five comma-separated integers: required symbol count, required symbol
        // id, gold-tile flag, gold-skull flag, rock flag. A field that fails to parse counts as 0;
        // e.g. "20,3,1,0,0" asks for 20 of symbol id 3 plus every gold tile.
        string[] strs = strObjectives.Split(',');
        int.TryParse(strs[0], out reqCountTotal);
        int.TryParse(strs[1], out reqSymbolType);
        int.TryParse(strs[2], out reqGoldTiles);
        int.TryParse(strs[3], out reqGoldSkulls);
        int.TryParse(strs[4], out reqRocks);

        mPlayerStat.SetReqSymCount(reqCountTotal);
        mPlayerStat.SetReqSymId(reqSymbolType);

        // With none of the three board flags set, the grid scan is skipped entirely.
        if (reqGoldTiles == 0 && reqGoldSkulls == 0 && reqRocks == 0) return;

        for (int x = 0; x < Globals.MAX_COL; ++x)
        {
            for (int y = 0; y < Globals.MAX_ROW; ++y)
            {
                Tile t = TileManager.Instance.mTileGrid[x, y];
                if (t == null)
                {
                    continue;
                }

                // Gold skulls are counted as S_BOTTOMFEEDER symbols sitting on tiles at level
                // start.
                if (reqGoldTiles == 1 && t.IsGold()) foundGoldTiles++;
                if (reqGoldSkulls == 1 && t.MySymbol != null && t.MySymbol.mSymbolId == Symbol.SYM_IDS.S_BOTTOMFEEDER) foundGoldSkulls++;
                if (reqRocks == 1 && t.IsRock()) foundRocks++;
            }
        }

        if (reqGoldTiles == 1) mPlayerStat.SetReqGoldTiles(foundGoldTiles);
        if (reqGoldSkulls == 1) mPlayerStat.SetReqGoldSkulls(foundGoldSkulls);
        if (reqRocks == 1) mPlayerStat.SetReqRocks(foundRocks);
    }

    public int GetLevelId()
    {
        return mLevel;
    }

    public float GetTimeUsed()
    {
        return mPlayerStat.GetTimeUsed();
    }

    public int GetMoves()
    {
        return mPlayerStat.GetMoves();
    }

    /// <summary>
    /// A positive remote move count wins; otherwise the mapped level asset's mMoves applies.
    /// </summary>
    public int GetLevelMoves()
    {
        int overrideId = GetLevelOverride(mLevel);
        if (mMoveReqOverrides[overrideId] > 0)
        {
            return mMoveReqOverrides[overrideId];
        }

        return mLevelDatas[overrideId].mMoves;
    }

    /// <summary>
    /// A positive remote time limit wins; otherwise the mapped level asset's mTime is used.
    /// </summary>
    public float GetTimeLimit()
    {
        int overrideId = GetLevelOverride(mLevel);
        if (mTimeReqOverrides[overrideId] > 0)
        {
            return mTimeReqOverrides[overrideId];
        }

        return mLevelDatas[overrideId].mTime;
    }

    public AudioClip GetLevelMusic()
    {
        return mLevelDatas[GetLevelOverride(mLevel)].mMusicClip;
    }

    public int GetScore()
    {
        return mPlayerStat.GetScore();
    }

    public int GetGoldTiles()
    {
        return mPlayerStat.GetGoldTiles();
    }

    public int GetGoldCoins()
    {
        return mPlayerStat.GetGoldCoins();
    }

    /// <summary>
    /// Levels below 10 give no bonus. From level 10 on, every tier returns 0 or 1, because each
    /// integer range holds ten values, five even and five odd.
    /// </summary>
    public int GetGoldBonus()
    {
        if (mLevel < 10) return 0;
        if (mLevel < 30) return (UnityEngine.Random.Range(0, 10) % 2);
        if (mLevel < 50) return (UnityEngine.Random.Range(10, 20) % 2);

        return (UnityEngine.Random.Range(20, 30) % 2);
    }

    public AudioClip GetMenuMusic()
    {
        return mMenuMusic;
    }

    public PlayerStat GetPlayerStat()
    {
        return mPlayerStat;
    }

    /// <summary>
    /// Remaining gold tiles, never negative: e.g. required 12 and 15 destroyed gives 0.
    /// </summary>
    public int GetReqGoldTiles()
    {
        return Mathf.Max(mPlayerStat.GetReqGoldTiles() - mPlayerStat.GetGoldTiles(), 0);
    }

    public int GetReqRocks()
    {
        return Mathf.Max(mPlayerStat.GetReqRocks() - mPlayerStat.GetRocks(), 0);
    }

    /// <summary>
    /// Gold skulls remaining are measured by popped S_BOTTOMFEEDER symbols, matching how
    /// SetupRequirements counted them.
    /// </summary>
    public int GetReqGoldSkulls()
    {
        return Mathf.Max(mPlayerStat.GetReqGoldSkulls() - mPlayerStat.GetSymbolCount((int)Symbol.SYM_IDS.S_BOTTOMFEEDER), 0);
    }

    /// <summary>
    /// Remaining count of the level's target symbol id, floored at 0.
    /// </summary>
    public int GetReqSymbols()
    {
        return Mathf.Max(mPlayerStat.GetReqSymCount() - mPlayerStat.GetSymbolCount(mPlayerStat.GetReqSymId()), 0);
    }

    public int GetReqSymbolId()
    {
        return mPlayerStat.GetReqSymId();
    }

    /// <summary>
    /// Slots outside 0 to 9 read as 0 and are ignored on write.
    /// </summary>
    public float GetPixieValue(int type)
    {
        if (type < 0 || type >= 10) return 0;

        return mProfile[mSettings.mCurProfileId].mPixieDustValue[type];
    }

    public void SetPixieValue(int type, float pixieValue)
    {
        if (type < 0 || type >= 10) return;

        mProfile[mSettings.mCurProfileId].mPixieDustValue[type] = pixieValue;
    }

    /// <summary>
    /// Using a single, web or rock power-up empties that meter; other types have no case here and
    /// leave the meters as they are.
    /// </summary>
    public void OnPowerUpUsed(IMessage msg)
    {
        switch ((PowerupCursor.TYPE)msg.Data)
        {
            case PowerupCursor.TYPE.T_SINGLE:
                SetPixieValue((int)PowerupCursor.TYPE.T_SINGLE, 0.0f);
                break;
            case PowerupCursor.TYPE.T_WEB:
                SetPixieValue((int)PowerupCursor.TYPE.T_WEB, 0.0f);
                break;
            case PowerupCursor.TYPE.T_ROCK:
                SetPixieValue((int)PowerupCursor.TYPE.T_ROCK, 0.0f);
                break;
        }
    }

    /// <summary>
    /// The message data must be a boxed int; the value replaces any earlier award in this run.
    /// </summary>
    public void OnStarsAwarded(IMessage msg)
    {
        mStarsObtained = (int)msg.Data;
    }

    public Profile GetProfile()
    {
        return mProfile[mSettings.mCurProfileId];
    }

    /// <summary>
    /// No bounds check: the index must be a valid slot, 0 to 4.
    /// </summary>
    public Profile GetProfile(int index)
    {
        return mProfile[index];
    }

    /// <summary>
    /// True when at least one of the five slots is marked in use.
    /// </summary>
    public bool HasProfiles()
    {
        for (int i = 0; i < mProfile.Length; ++i)
        {
            if (mProfile[i].mInUse)
            {
                return true;
            }
        }
        return false;
    }

    public Settings GetSettings()
    {
        return mSettings;
    }

    /// <summary>
    /// Saves only the active slot; the other slots are saved in OnDestroy.
    /// </summary>
    public void SaveProfile()
    {
        mProfile[mSettings.mCurProfileId].Save(mSettings.mCurProfileId);
    }

    public void SaveSettings()
    {
        mSettings.Save();
    }

    /// <summary>
    /// Converts a 0 to 1 volume to mixer decibels with 20*log10; 1 gives 0 dB and 0.5 about -6 dB.
    /// Zero would be negative infinity, so it is pinned to -144 dB.
    /// </summary>
    private float LinearToDecibel(float linear)
    {
        float dB;

        if (linear != 0)
            dB = 20.0f * Mathf.Log10(linear);
        else
            dB = -144.0f;

        return dB;
    }

    /// <summary>
    /// Inverse of the decibel conversion: -6 dB gives about 0.5.
    /// </summary>
    private float DecibelToLinear(float dB)
    {
        return Mathf.Pow(10.0f, dB / 20.0f);
    }



    /// <summary>
    /// Pushes the stored settings into audio, cursor, localization and profile selection, so it can
    /// be called again after the settings menu changes them.
    /// </summary>
    public void ApplySettings()
    {
        // "MusicVolume" and "SoundsVolume" must be exposed parameters on the mixer for these calls
        // to take effect.
        mAudioMixer.SetFloat("MusicVolume", LinearToDecibel(mSettings.mMusic));
        mAudioMixer.SetFloat("SoundsVolume", LinearToDecibel(mSettings.mSounds));

        if (mSettings.mCustomCursor)
            mGameCursor.TurnOnCustom();
        else
            mGameCursor.TurnOffCustom();

        // Language ids not listed here leave the current language unchanged.
        switch ((Settings.LANG)mSettings.mLanguageId)
        {
            case Settings.LANG.ENGLISH:
                SetLanguage("English");
                break;
            case Settings.LANG.FRENCH:
                SetLanguage("French");
                break;
            case Settings.LANG.ITALIAN:
                SetLanguage("Italian");
                break;
            case Settings.LANG.GERMAN:
                SetLanguage("German");
                break;
            case Settings.LANG.SPANISH:
                SetLanguage("Spanish");
                break;
            case Settings.LANG.PORTUGESE:
                SetLanguage("Portuguese");
                break;
            case Settings.LANG.DUTCH:
                SetLanguage("Dutch");
                break;
        }

        // Reselecting the stored profile may start a fresh leaderboard sign-in if the signed-in id
        // belongs to another slot.
        SetSelectedProfile(mSettings.mCurProfileId);
    }

    /// <summary>
    /// Names the localization manager does not know are ignored, so the current language stays in
    /// place.
    /// </summary>
    public void SetLanguage(string LangName)
    {
        if (I2.Loc.LocalizationManager.HasLanguage(LangName))
            I2.Loc.LocalizationManager.CurrentLanguage = LangName;
    }

    /// <summary>
    /// Makes the slot current and, when already signed in, signs in again as that slot's device id.
    /// The early returns skip this before the first sign-in and when the id already matches.
    /// </summary>
    public void SetSelectedProfile(int profileId)
    {
        mSettings.mCurProfileId = profileId;

        if (mGameSparksUserId == null) return;
        // Comparison is against the composed device-plus-index string, so e.g. switching from slot
        // 0 to slot 2 changes the suffix and triggers a new authentication.
        if (mGameSparksDeviceId == (SystemInfo.deviceUniqueIdentifier + mSettings.mCurProfileId)) return;

        new ExtendedDeviceAuthentication()
           .SetId(SystemInfo.deviceUniqueIdentifier + mSettings.mCurProfileId)
           .SetDisplayName(string.Empty)
           .Send((response) =>
           {
               if (response.HasErrors)
               {
                   mRankingsReady = false;
               }
               else
               {
                   mGameSparksUserId = response.UserId;
                   mGameSparksDeviceId = SystemInfo.deviceUniqueIdentifier + mSettings.mCurProfileId;
                   mRankingsReady = true;
               }
           });
    }

    public bool Purchase(int uuid)
    {
        return false;
    }

    /// <summary>
    /// Pause is signalled only by time scale, so anything else that sets timeScale to 0 also reads
    /// as paused.
    /// </summary>
    public bool IsPaused()
    {
        return (Time.timeScale == 0);
    }
    /// <summary>
    /// With timeScale 0, Time.deltaTime is 0, so Update's time, combo and hint timers freeze and
    /// WaitForSeconds coroutines stall.
    /// </summary>
    public void Pause()
    {
        Globals.AllowInput = false;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Always re-enables input and sets normal speed, whatever the state was before Pause.
    /// </summary>
    public void Resume()
    {
        Globals.AllowInput = true;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Each call flips auto-play; it takes effect on the next Update while a level is running.
    /// </summary>
    public void OnAuto()
    {
        mAuto = !mAuto;
    }

    /// <summary>
    /// True when the current profile has at least one spin left.
    /// </summary>
    public bool HasSpins()
    {
        return (CurProfile.GetSpins() > 0);
    }

    /// <summary>
    /// No bounds check: id must index an entry of mAvatarList.
    /// </summary>
    public Sprite GetAvatar(int id)
    {
        return mAvatarList[id];
    }


    /// <summary>
    /// Returns the rank before the first entry whose star threshold is at or above numStars. With
    /// thresholds 0, 10 and 25, 12 stars give the second rank, 10 stars the first and 0 stars the
    /// first, while 30 stars exceed every threshold and give an empty string.
    /// </summary>
    public string GetRankStrByStars(int numStars)
    {
        for (int i = 0; i < mRanks.Count; ++i)
        {
            if (numStars <= mRanks[i].stars)
            {
                if (i == 0)
                {
                    return mRanks[0].name;
                }
                else
                {
                    return mRanks[i - 1].name;
                }
            }
        }

        return string.Empty;
    }

    public void SetNewRank(bool flag)
    {
        mGotNewRank = flag;
    }

    public bool GotNewRank()
    {
        return mGotNewRank;
    }

    /// <summary>
    /// Shows at most one story, the first in this order whose condition holds and whose seen flag
    /// is false (or that gForceDialog forces). It returns true when one is queued; the last page
    /// marks it seen, switches to menu music and fades to nextMenu.
    /// </summary>
    public bool NeedShowStory(string nextMenu, Action callback = null)
    {
        // && binds tighter than ||, so each test reads "(condition and not yet seen) or forced"; a
        // forced number still yields to an earlier story whose own condition is met.
        if (CurProfile.mMaxLevel == 0 && (CurProfile.mTalkDialog[0] == false) || gForceDialog == 1)
        {
            // Multi-page stories are chained: each page's callback sets up the next page and fades
            // to the story menu again. Only the last page sets the seen flag and goes on to
            // nextMenu.
            MenuStory.Setup(0, "STORY_1_HEADER", "STORY_1a_BODY", delegate
            {
                MenuStory.Setup(0, "STORY_1_HEADER", "STORY_1b_BODY", delegate
                {
                    MenuStory.Setup(0, "STORY_1_HEADER", "STORY_1c_BODY", delegate
                    {
                        CurProfile.mTalkDialog[0] = true;
                        MusicManager.Instance.CrossFadeTo(GetMenuMusic());
                        MenuManager.FadeToMenu(nextMenu);
                    });

                    MenuManager.FadeToMenu("MenuStory", callback);
                });

                MenuManager.FadeToMenu("MenuStory", callback);
            });

            MenuManager.FadeToMenu("MenuStory", callback);
            return true;
        }
        else if (CurProfile.CalcStars() >= 3 && (CurProfile.mTalkDialog[1] == false) || gForceDialog == 2)
        {
            // Stories 2, 3, 7 and 10 unlock by total stars from CalcStars, while 4, 5, 6, 8 and 9
            // unlock by the profile's max level.
            MenuStory.Setup(1, "STORY_2_HEADER", "STORY_2_BODY", delegate
            {
                CurProfile.mTalkDialog[1] = true;
                MusicManager.Instance.CrossFadeTo(GetMenuMusic());
                MenuManager.FadeToMenu(nextMenu);
            });

            MenuManager.FadeToMenu("MenuStory", callback);
            return true;
        }
        else if (CurProfile.CalcStars() >= 6 && (CurProfile.mTalkDialog[2] == false) || gForceDialog == 3)
        {
            MenuStory.Setup(2, "STORY_3_HEADER", "STORY_3_BODY", delegate
            {
                CurProfile.mTalkDialog[2] = true;
                MusicManager.Instance.CrossFadeTo(GetMenuMusic());
                MenuManager.FadeToMenu(nextMenu);
            });

            MenuManager.FadeToMenu("MenuStory", callback);
            return true;
        }
        else if (CurProfile.GetMaxLevel() >= 25 && (CurProfile.mTalkDialog[3] == false) || gForceDialog == 4)
        {
            MenuStory.Setup(0, "STORY_4_HEADER", "STORY_4_BODY", delegate
            {
                CurProfile.mTalkDialog[3] = true;
                MusicManager.Instance.CrossFadeTo(GetMenuMusic());
                MenuManager.FadeToMenu(nextMenu);
            });

            MenuManager.FadeToMenu("MenuStory", callback);
            return true;
        }
        else if (CurProfile.GetMaxLevel() >= 30 && (CurProfile.mTalkDialog[4] == false) || gForceDialog == 5)
        {
            MenuStory.Setup(1, "STORY_5_HEADER", "STORY_5_BODY", delegate
            {
                CurProfile.mTalkDialog[4] = true;
                MusicManager.Instance.CrossFadeTo(GetMenuMusic());
                MenuManager.FadeToMenu(nextMenu);
            });

            MenuManager.FadeToMenu("MenuStory", callback);
            return true;
        }
        else if (CurProfile.GetMaxLevel() >= 33 && (CurProfile.mTalkDialog[5] == false) || gForceDialog == 6)
        {
            MenuStory.Setup(1, "STORY_6_HEADER", "STORY_6_BODY", delegate
            {
                CurProfile.mTalkDialog[5] = true;
                MusicManager.Instance.CrossFadeTo(GetMenuMusic());
                MenuManager.FadeToMenu(nextMenu);
            });

            MenuManager.FadeToMenu("MenuStory", callback);
            return true;
        }
        else if (CurProfile.CalcStars() >= 30 && (CurProfile.mTalkDialog[6] == false) || gForceDialog == 7)
        {
            MenuStory.Setup(0, "STORY_7_HEADER", "STORY_7_BODY", delegate
            {
                CurProfile.mTalkDialog[6] = true;
                MusicManager.Instance.CrossFadeTo(GetMenuMusic());
                MenuManager.FadeToMenu(nextMenu);
            });

            MenuManager.FadeToMenu("MenuStory", callback);
            return true;
        }
        else if (CurProfile.GetMaxLevel() >= 65 && (CurProfile.mTalkDialog[7] == false) || gForceDialog == 8)
        {
            MenuStory.Setup(2, "STORY_8_HEADER", "STORY_8_BODY", delegate
            {
                CurProfile.mTalkDialog[7] = true;
                MusicManager.Instance.CrossFadeTo(GetMenuMusic());
                MenuManager.FadeToMenu(nextMenu);
            });

            MenuManager.FadeToMenu("MenuStory", callback);
            return true;
        }
        else if (CurProfile.GetMaxLevel() >= 75 && (CurProfile.mTalkDialog[8] == false) || gForceDialog == 9)
        {
            MenuStory.Setup(1, "STORY_9_HEADER", "STORY_9_BODY", delegate
            {
                CurProfile.mTalkDialog[8] = true;
                MusicManager.Instance.CrossFadeTo(GetMenuMusic());
                MenuManager.FadeToMenu(nextMenu);
            });

            MenuManager.FadeToMenu("MenuStory", callback);
            return true;
        }
        else if (CurProfile.CalcStars() >= 270 && (CurProfile.mTalkDialog[9] == false) || gForceDialog == 10)
        {
            // The final story has two pages like the first, and is only marked seen after its
            // second page closes.
            MenuStory.Setup(2, "STORY_10_HEADER", "STORY_10a_BODY", delegate
            {
                MenuStory.Setup(1, "STORY_10_HEADER", "STORY_10b_BODY", delegate
                {
                    CurProfile.mTalkDialog[9] = true;
                    MusicManager.Instance.CrossFadeTo(GetMenuMusic());
                    MenuManager.FadeToMenu(nextMenu);
                });

                MenuManager.FadeToMenu("MenuStory", callback);
            });

            MenuManager.FadeToMenu("MenuStory", callback);
            return true;
        }

        // No story applies, so the caller should continue to its own next menu.
        return false;
    }

}

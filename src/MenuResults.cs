/*
 * Level results screen. Activate logs completion to analytics and shows the level number, a
 * high-score marker, the rolling score and a completion line that depends on the profile's mode.
 * In timed and moves modes it also submits a leaderboard event when that is allowed and ready.
 * SetStarsWon fills up to three stars, picks a trophy and replays the star tweens. OnOk runs once
 * per activation: it merges the level stats into the profile, then routes to the winner screen, an
 * unlock notice, a rank-up screen, a story or the map, saving the profile on every path.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;
using TMPro;
using DG.Tweening;
using I2.Loc;

public class MenuResults : MenuBase
{
    public GameObject mTxtHighScore;
    public TextMeshProUGUI mTxtResultsHeader;
    public TextMeshProUGUI mTxtLevelScore;
    public TextMeshProUGUI mTxtCompleted;
    public TextMeshProUGUI mTxtGoldTiles;
    public TextMeshProUGUI mTxtLuckyClovers;
    public TextMeshProUGUI mTxtGoldCoins;
    public GameObject mStar1;
    public GameObject mStar2;
    public GameObject mStar3;
    public Sprite mStarWon;
    public Sprite mStarLost;
    public Image mTrophy;
    public Sprite mSpriteGold;
    public Sprite mSpriteSilver;
    public Sprite mSpriteBronze;
    bool mOkPressed;

    public override void Activate()
    {
        base.Activate();
        // Reset on every showing so that OnOk can run once again.
        mOkPressed = false;
        Analytics.CustomEvent("Level Completed", new Dictionary<string, object>
        {
            { "level id", mGame.GetLevelId() },
            { "coins", mGame.GetGoldCoins() },
            { "score", mGame.GetScore() }
        });
        AudioManager.Instance.PlayTrumpet();
        // The level id is zero-based, so id 4 is shown as "Level 5"; the leaderboard events also
        // send id + 1.
        mTxtResultsHeader.text = LocalizationManager.GetTermTranslation("Level") + " " + (mGame.GetLevelId()+1);
        // The stats are not merged into the profile until OnOk, so this compares against the
        // previous stored best.
        if (mGame.GetScore() > mGame.CurProfile.GetHighScore(mGame.GetLevelId()))
        {
            mTxtHighScore.SetActive(true);
        }
        else
        {
            mTxtHighScore.SetActive(false);
        }
        mTxtLevelScore.GetComponent<TickerText>().RollTo(mGame.GetScore());
        if (mGame.CurProfile.mMode == Profile.MODES.M_TIMED)
        {
            float time = mGame.GetTimeUsed();
            // Negative time is clamped to zero so the minutes and seconds are never negative.
            if (time < 0)
            {
                time = 0f;
            }
            System.TimeSpan t = System.TimeSpan.FromSeconds(time);
            // Minutes and Seconds are components of the span, not totals. 125 s gives "02:05", and
            // 3725 s also gives "02:05" because the hour is dropped.
            string timeResult = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
            mTxtCompleted.text = LocalizationManager.GetTermTranslation("Completed in") + " " + timeResult;
            Debug.Log("leaderboard allowed: " + mGame.IsLeaderboardAllowed());
            Debug.Log("leaderboard ready: " + mGame.IsLeaderboardReady());
            if (mGame.IsLeaderboardAllowed() && mGame.IsLeaderboardReady())
            {
                Debug.Log("leaderboard data: " + (mGame.GetLevelId() + 1) + ";" + mGame.CurProfile.mProfName + ";" + time + ";" + mGame.CurProfile.mAvatarId + ";" + mGame.GetScore());
                // TIME is truncated to whole seconds, so 83.9 becomes 83. The reply is only logged
                // by OnLeaderboardResponse.
                new GameSparks.Api.Requests.LogEventRequest_LEADERBOARD_TIMES()
                    .Set_LEVEL(mGame.GetLevelId() + 1)
                    .Set_NAME(mGame.CurProfile.mProfName)
                    .Set_TIME((int)time)
                    .Set_ICONID(mGame.CurProfile.mAvatarId)
                    .Set_SCORE(mGame.GetScore())
                    .Send(OnLeaderboardResponse);
            }
        }
        else if (mGame.CurProfile.mMode == Profile.MODES.M_MOVES)
        {
            mTxtCompleted.text = LocalizationManager.GetTermTranslation("Completed in") + " " + mGame.GetMoves().ToString() + " Moves";
            if (mGame.IsLeaderboardAllowed() && mGame.IsLeaderboardReady())
            {
                new GameSparks.Api.Requests.LogEventRequest_LEADERBOARD_MOVES()
                    .Set_LEVEL(mGame.GetLevelId() + 1)
                    .Set_NAME(mGame.CurProfile.mProfName)
                    .Set_MOVES(mGame.GetMoves())
                    .Set_ICONID(mGame.CurProfile.mAvatarId)
                    .Set_SCORE(mGame.GetScore())
                    .Send(OnLeaderboardResponse);
            }
        }
        else
        {
            // Any other mode gets fixed text and submits no leaderboard event.
            mTxtCompleted.text = LocalizationManager.GetTermTranslation("Completed in Relaxed Mode");
        }
        float gameTimeUsed = mGame.GetTimeUsed();
        if (gameTimeUsed < 0)
        {
            gameTimeUsed = 0f;
        }
        System.TimeSpan gameTimespan = System.TimeSpan.FromSeconds(gameTimeUsed);
        string gameTimeResult = string.Format("{0:D2}:{1:D2}", gameTimespan.Minutes, gameTimespan.Seconds);
        PlayerStat stat = mGame.GetPlayerStat();
        // These three labels come from the PlayerStat returned by the game.
        mTxtGoldTiles.text = stat.GetReqGoldTiles().ToString();
        mTxtLuckyClovers.text = stat.GetReqGoldSkulls().ToString();
        mTxtGoldCoins.text = stat.GetGoldCoins().ToString();
    }

    void OnLeaderboardResponse(GameSparks.Api.Responses.LogEventResponse obj)
    {
        Debug.Log("response: " + obj.HasErrors);
        Debug.Log("response: " + obj.JSONString);
    }

    /// <summary>
    /// All three stars are reset to lost first so an earlier result does not linger. For example, 2
    /// marks the first two stars as won and shows the silver trophy, 0 or less hides the trophy,
    /// and values above 3 behave like 3.
    /// </summary>
    public void SetStarsWon(int stars)
    {
        mStar1.GetComponent<Image>().sprite = mStarLost;
        mStar2.GetComponent<Image>().sprite = mStarLost;
        mStar3.GetComponent<Image>().sprite = mStarLost;
        if (stars > 0)
        {
            mStar1.GetComponent<Image>().sprite = mStarWon;
        }
        if (stars > 1)
        {
            mStar2.GetComponent<Image>().sprite = mStarWon;
        }
        if (stars > 2)
        {
            mStar3.GetComponent<Image>().sprite = mStarWon;
        }
        if (stars > 2)
        {
            mTrophy.sprite = mSpriteGold;
            mTrophy.enabled = true;
        }
        else if (stars > 1)
        {
            mTrophy.sprite = mSpriteSilver;
            mTrophy.enabled = true;
        }
        else if (stars > 0)
        {
            mTrophy.sprite = mSpriteBronze;
            mTrophy.enabled = true;
        }
        else
        {
            mTrophy.enabled = false;
        }
        PlayAnims();
    }

    void PlayAnims()
    {
        // Rewinding before playing restarts each tween from its start, even if it already played
        // on an earlier showing.
        DOTweenAnimation[] ani = mStar1.GetComponents<DOTweenAnimation>();
        foreach (var a in ani)
        {
            a.DORewind();
            a.DOPlay();
        }
        ani = mStar2.GetComponents<DOTweenAnimation>();
        foreach (var a in ani)
        {
            a.DORewind();
            a.DOPlay();
        }

        ani = mStar3.GetComponents<DOTweenAnimation>();
        foreach (var a in ani)
        {
            a.DORewind();
            a.DOPlay();
        }
    }

    void OnEnable()
    {
    }

    public override void Deactivate()
    {
        base.Deactivate();
        // Fireworks are stopped whenever this screen is deactivated.
        AudioManager.Instance.StopFireworks();
    }

    // Update is called once per frame
    void Update()
    {
        if (IsActive())
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnOk();
            }
        }
    }

    public void OnOk()
    {
        // Both the OK button and Escape call OnOk, so this flag turns a second call into a no-op.
        if (mOkPressed)
        {
            return;
        }
        mOkPressed = true;
        AudioManager.Instance.PlayButtonClick();
        // Stars are computed before and after UpdateProfileFromStats to detect a rank change
        // caused by this level.
        int oldStars = mGame.CurProfile.CalcStars();

        // Update player stats
        mGame.UpdateProfileFromStats();
        mGame.DisableInput();

        int newStars = mGame.CurProfile.CalcStars();
        MusicManager.Instance.CrossFadeTo(mGame.GetMenuMusic());

        // Rank strings are compared rather than star counts, so gaining stars within the same rank
        // sets no flag.
        if (mGame.GetRankStrByStars(oldStars).CompareTo(mGame.GetRankStrByStars(newStars)) != 0)
        {
            mGame.SetNewRank(true);
        }
        // Level id 99 or above goes to the winner screen. It saves and returns, skipping the
        // unlock and rank checks.
        if (mGame.GetLevelId() >= 99)
        {
            MenuManager.PopMenu();
            MenuManager.PushMenu("MenuGameWinner");
            mGame.SaveProfile();
            return;
        }
        else if (mGame.HasNewUnlocks())
        {
            MenuManager.PopMenu();
            MenuItemNotification.SetUuid(mGame.GetNewUnlock());
            MenuManager.PushMenu("MenuItemNotification");
            mGame.ClearNewUnlock();
        }
        else if (mGame.GotNewRank())
        {
            MenuManager.PopMenu();
            MenuRankUp.SetRank(newStars);
            MenuManager.PushMenu("MenuRankUp");
            mGame.SetNewRank(false);
        }
        else
        {
            // NeedShowStory receives FadeComplete as its callback. When it returns true,
            // navigation is left to that path and this method only saves.
            bool needsStory = mGame.NeedShowStory("MenuMap", FadeComplete);
            if (needsStory)
            {
                mGame.SaveProfile();
                return;
            }
            MenuManager.FadeToMenu(string.Empty, () =>
            {
                mGame.ClearGame();
                MenuManager.PopMenu();
                MenuMap.SetScroll(false);
                MenuManager.PushMenu("MenuMap");
            });
        }
        // This single save covers the unlock, rank-up and map branches.
        mGame.SaveProfile();
    }

    /// <summary>
    /// Clears the game, pops the HUD menu entry found by name and turns off map scrolling.
    /// </summary>
    void FadeComplete()
    {
        mGame.ClearGame();
        MenuManager.Menu hudMenu = MenuManager.FindMenu("MenuHUD");
        MenuManager.PopMenu(hudMenu);
        MenuMap.SetScroll(false);
    }
}

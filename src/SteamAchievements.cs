/*
 * Looks up the SteamManager on the same GameObject at Start and exposes static hooks that game
 * code can call without holding a reference to this component.
 */
using UnityEngine;

public class SteamAchievements : MonoBehaviour
{
    SteamManager mSteamMgr;

    /// <summary>
    /// Each value is pinned to an explicit integer, 0 through 4.
    /// </summary>
    private enum Achievement : int
    {
        ACH_WIN_ONE_GAME = 0,
        ACH_WIN_100_GAMES = 1,
        ACH_HEAVY_FIRE = 2,
        ACH_TRAVEL_FAR_ACCUM = 3,
        ACH_TRAVEL_FAR_SINGLE = 4,
    };

    // Use this for initialization
    void Start()
    {
        mSteamMgr = GetComponent<SteamManager>();
    }

    void OnEnable()
    {
    }

    static public void FinishedFirstGame()
    {
    }

    static public void PurchasedFirstItem()
    {
    }

    static public void BeatHalfTheGame()
    {
    }

    static public void BigCombo()
    {
    }

    static public void BigScore()
    {

    }

    static public void FinishedGame()
    {
    }
}

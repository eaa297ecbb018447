/*
 * Exposes header text fields for score, level, moves and time, and switches the moves and time
 * groups; every method sets both groups, so at most one shows.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class Header : MonoBehaviour
{
    public TextMeshProUGUI mTopScore;
    public TextMeshProUGUI mLevelNum;
    public TextMeshProUGUI mMovesNum;
    public TextMeshProUGUI mTimeNum;
    public GameObject mMovesGroup;
    public GameObject mTimesGroup;

    public void ShowMoves()
    {
        mMovesGroup.SetActive(true);
        mTimesGroup.SetActive(false);
    }
    public void ShowTimes()
    {
        mMovesGroup.SetActive(false);
        mTimesGroup.SetActive(true);
    }
    public void HideGroups()
    {
        mMovesGroup.SetActive(false);
        mTimesGroup.SetActive(false);
    }
}

/*
 * Fills one leaderboard row's text, icon and background, either from a score record or as an empty
 * placeholder. The background uses mMtrlMyRow for the player's own entry and mMtrlGenericRow
 * otherwise, including for empty rows. Moves and score both go through Helpers.AddCommas.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class LeaderboardEntry : MonoBehaviour
{
    public TextMeshProUGUI mRank;
    public TextMeshProUGUI mName;
    public TextMeshProUGUI mMovesOrTime;
    public TextMeshProUGUI mScore;
    public Image mIcon;
    public Image mBackground;
    public Material mMtrlGenericRow;
    public Material mMtrlMyRow;


    public void SetData(int rank, Sprite icon, string name, int movesortime, bool isMoves, int score, bool isMyData)
    {
        mIcon.sprite = icon;
        mIcon.enabled = true;
        mRank.text = rank.ToString();
        mName.text = name;

        if (isMoves)
        {
            mMovesOrTime.text = Helpers.AddCommas(movesortime);
        }
        else
        {
            // Time is read as seconds and shown as MM:SS. Minutes and Seconds are components, so
            // hours are dropped: 125 gives 02:05 and 3700 gives 01:40.
            var t = TimeSpan.FromSeconds(movesortime);
            mMovesOrTime.text = string.Format("{0:D2}:{1:D2}",
                                    t.Minutes,
                                    t.Seconds);
        }

        mScore.text = Helpers.AddCommas(score);

        if (isMyData)
        {
            mBackground.material = mMtrlMyRow;
        }
        else
        {
            mBackground.material = mMtrlGenericRow;
        }
    }

    public void SetDataEmpty()
    {
        // The icon is hidden as well as cleared, so an empty row shows no image.
        mIcon.sprite = null;
        mIcon.enabled = false;
        mRank.text = String.Empty;
        mName.text = LocalizationManager.GetTermTranslation("No Data Available");
        mMovesOrTime.text = String.Empty;
        mScore.text = String.Empty;
        mBackground.material = mMtrlGenericRow;             
    }
}

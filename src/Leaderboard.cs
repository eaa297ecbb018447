/*
 * Shows a per-level leaderboard panel backed by GameSparks. Show sets the level and the starting
 * board, then RefreshUI updates the tab buttons and headers and sends a request for the chosen
 * board. Two flags pick the board: best moves or best times, and the top 25 or the entries around
 * the player. Each response handler clears the rows and parses the response JSON into one row per
 * entry, or shows a single empty row on error. The tab handlers change one flag and call RefreshUI
 * again, and OnClose reverses the open animation before hiding the panel.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using I2.Loc;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class Leaderboard : MonoBehaviour
{
	public List<LeaderboardEntry> mLeaderboardEntries;
	public List<Sprite> mAvatars;

	public Button mBtnBestMoves;
	public Button mBtnBestTimes;
	public Button mBtnTop10;
	public TextMeshProUGUI mTxtTop10;
	public Button mBtnMyScore;
	public TextMeshProUGUI mTxtHeader;
	public TextMeshProUGUI mTxtTimesOrMovesHeader;

	public DOTweenAnimation mAnim;

	// callback check variables
	private bool mPendingMovesResponse;
	private bool mPendingTimesResponse;

	private Game mGame;

	// switch between best times or best moves (true)
	private bool mBestMoves;

	// switch between top 25 (true) or my score
	private bool mTop25;

	/// <summary>
	/// The level number feeds both the header text and the leaderboard short code built in
	/// RefreshUI.
	/// </summary>
	private int mLevelId = 1;


	/// <summary>
	/// Only stores the level. Nothing reloads until the next RefreshUI.
	/// </summary>
	public void SetLevelId(int level)
	{
		mLevelId = level;
	}

	// Use this for initialization
	void Start ()
	{
		mGame = GameObject.FindObjectOfType<Game>();
		mBestMoves = true;
		mTop25 = true;
	}

	public void Show(int levelId)
	{
		mLevelId = levelId;

		// Show can run before Start has ever run, because Start only runs once the object is
		// active and Show is what activates it. So Game is looked up here too.
		if (mGame == null)
		{
			mGame = GameObject.FindObjectOfType<Game>();
		}

		// Timed mode opens on the time board; every other mode opens on moves.
		if (mGame.CurProfile.mMode == Profile.MODES.M_TIMED)
		{
			mBestMoves = false;
		}
		else
		{
			mBestMoves = true;
		}
		// The panel always reopens on the top-25 view, whatever was chosen last time.
		mTop25 = true;
		gameObject.SetActive(true);
		RefreshUI();
	}

	void RefreshUI()
	{
		if (mBestMoves)
		{
			mBtnBestMoves.interactable = false;	
			mBtnBestTimes.interactable = true;

			mTxtTimesOrMovesHeader.text = LocalizationManager.GetTermTranslation("Moves");
			// The header is rewritten only for a positive level. Otherwise it keeps its previous
			// text.
			if (mLevelId > 0)
			{
				mTxtHeader.text = LocalizationManager.GetTermTranslation("BestMovesOnLevel").Replace("[NUMBER]", mLevelId.ToString());
			}
		}
		else
		{
			mBtnBestMoves.interactable = true;	
			mBtnBestTimes.interactable = false;

			mTxtTimesOrMovesHeader.text = LocalizationManager.GetTermTranslation("Time");
			if (mLevelId > 0)
			{
				mTxtHeader.text = LocalizationManager.GetTermTranslation("BestTimeOnLevel").Replace("[NUMBER]", mLevelId.ToString());
			}
		}

		// Fills [NUMBER] in the Top term with 25, matching the entry count requested below.
		mTxtTop10.text = LocalizationManager.GetTermTranslation("Top").Replace("[NUMBER]", "25");

		if (mTop25)
		{
			mBtnTop10.interactable = false;	
			mBtnMyScore.interactable = true;
		}
		else
		{
			mBtnTop10.interactable = true;	
			mBtnMyScore.interactable = false;
		}

		// The short code is the board prefix plus the level, so level 7 on moves gives
		// "LEADERBOARD_MOVES.LEVEL.7". Top 25 uses LeaderboardDataRequest, and my score uses
		// AroundMeLeaderboardRequest, both with 25 entries.
		if (mBestMoves)
		{
			if (mTop25)
			{
				new LeaderboardDataRequest().SetLeaderboardShortCode("LEADERBOARD_MOVES.LEVEL." + mLevelId)
					.SetEntryCount(25).Send((response) =>
					{
						OnLeaderboardTopResponse(response);
					});
			}
			else
			{
				new AroundMeLeaderboardRequest().SetLeaderboardShortCode("LEADERBOARD_MOVES.LEVEL." + mLevelId)
					.SetEntryCount(25).Send((response) =>
					{
						OnLeaderboardAroundMeResponse(response);
					});
			}
		}
		else
		{
			if (mTop25)
			{
				new LeaderboardDataRequest().SetLeaderboardShortCode("LEADERBOARD_TIMES.LEVEL." + mLevelId)
					.SetEntryCount(25).Send((response) =>
					{
						OnLeaderboardTopResponse(response);
					});
			}
			else
			{
				new AroundMeLeaderboardRequest().SetLeaderboardShortCode("LEADERBOARD_TIMES.LEVEL." + mLevelId)
					.SetEntryCount(25).Send((response) =>
					{
						OnLeaderboardAroundMeResponse(response);
					});
			}
		}
	}

	/// <summary>
	/// Hides every row, so rows from an earlier, longer response don't stay visible.
	/// </summary>
	void ClearData()
	{
		foreach (var entry in mLeaderboardEntries)
		{
			entry.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reuses row 0 as the empty marker, so mLeaderboardEntries needs at least one row.
	/// </summary>
	void SetDataEmpty()
	{
		mLeaderboardEntries[0].SetDataEmpty();	
		mLeaderboardEntries[0].gameObject.SetActive(true);
	}

	/// <summary>
	/// The entry argument is the row slot, taken from the index in the response data array. The
	/// avatar sprite comes from mGame.GetAvatar.
	/// </summary>
	void SetData(int entry, int rank, string name, int iconid, int movesortime, bool isMoves, int score, bool isMyRecord)
	{
		mLeaderboardEntries[entry].SetData(rank, mGame.GetAvatar(iconid), name, movesortime, isMoves, score, isMyRecord);
		mLeaderboardEntries[entry].gameObject.SetActive(true);
	}

	/// <summary>
	/// Each tab handler sets one view flag, then RefreshUI sends a fresh request for the new
	/// combination.
	/// </summary>
	public void OnBestMoves()
	{
		mPendingMovesResponse = true;
		mBestMoves = true;
		RefreshUI();
	}

	public void OnBestTime()
	{
		mPendingTimesResponse = true;
		mBestMoves = false;
		RefreshUI();
	}

	public void OnTop25()
	{
		mPendingTimesResponse = true;
		mTop25 = true;
		RefreshUI();
	}

	public void OnMyScore()
	{
		mPendingTimesResponse = true;
		mTop25 = false;
		RefreshUI();
	}

	void OnLeaderboardAroundMeResponse(AroundMeLeaderboardResponse obj)
	{
		mPendingTimesResponse = false;
		// Rows are cleared before the error check, so on failure only the empty row shows.
		ClearData();
		if (obj.HasErrors)
		{
			SetDataEmpty();
			return;
		}

		JsonData jd = JsonMapper.ToObject(obj.JSONString);

		int count = jd["data"].Count;
		for (int i = 0; i < count; i++)
		{
			int movesortime = 0;
			int score = 0;
			int iconid = 0;
			bool isMoves = false;

			JsonData data = jd["data"][i];
			string id = data["userId"].GetString();
			string uname = data["NAME"].GetString();

			// MOVES is checked before TIME. If neither key is present, the value stays 0 and
			// isMoves stays false, so the row is treated as a time.
			if (data.Keys.Contains("MOVES"))
			{
				isMoves = true;
				movesortime = (int)data["MOVES"].GetNatural();
			}
			else if (data.Keys.Contains("TIME"))
			{
				isMoves = false;
				movesortime = (int)data["TIME"].GetNatural();
			}

			int rank = (int)data["rank"].GetNatural();
			// SCORE and ICONID are optional and default to 0, which passes icon 0 to GetAvatar.
			if (data.Keys.Contains("SCORE"))
			{
				score = (int)data["SCORE"].GetNatural();
			}
			if (data.Keys.Contains("ICONID"))
			{
				iconid = (int)data["ICONID"].GetNatural();
			}

			// A row is marked as the player's own when its userId equals Game.mGameSparksUserId.
			SetData(i, rank, uname, iconid, movesortime, isMoves, score, Game.mGameSparksUserId == id);
		}
	}

	/// <summary>
	/// Parses exactly like OnLeaderboardAroundMeResponse, so a change to the field names has to be
	/// made in both handlers.
	/// </summary>
	void OnLeaderboardTopResponse(LeaderboardDataResponse obj)
	{
		mPendingMovesResponse = false;
		ClearData();
		if (obj.HasErrors)
		{
			SetDataEmpty();
			return;
		}

		JsonData jd = JsonMapper.ToObject(obj.JSONString);

		int count = jd["data"].Count;
		for (int i = 0; i < count; i++)
		{
			int movesortime = 0;
			int score = 0;
			int iconid = 0;
			bool isMoves = false;

			JsonData data = jd["data"][i];
			string id = data["userId"].GetString();
			string uname = data["NAME"].GetString();
			if (data.Keys.Contains("MOVES"))
			{
				isMoves = true;
				movesortime = (int)data["MOVES"].GetNatural();
			}
			else if (data.Keys.Contains("TIME"))
			{
				isMoves = false;
				movesortime = (int)data["TIME"].GetNatural();
			}

			int rank = (int)data["rank"].GetNatural();
			if (data.Keys.Contains("SCORE"))
			{
				score = (int)data["SCORE"].GetNatural();
			}
			if (data.Keys.Contains("ICONID"))
			{
				iconid = (int)data["ICONID"].GetNatural();
			}

			SetData(i, rank, uname, iconid, movesortime, isMoves, score, Game.mGameSparksUserId == id);
		}
	}

	public void OnClose()
	{
		mAnim.DOPlayBackwards();
		// Close is invoked by its name as a string, so renaming that method breaks this call
		// without a compile error. The 0.5 s delay gives the reversed tween time to play before
		// the panel hides.
		Invoke("Close", 0.5f);
	}

	void Close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// test
	/// </summary>
	public void DebugSendScore()
	{
		// Posts fixed sample values for level 1 to both the moves and times boards under the
		// current profile name. Both replies go to OnLeaderboardResponse, which does nothing with
		// them.
		var bestMovesReq = new LogEventRequest_LEADERBOARD_MOVES();
		bestMovesReq.Set_LEVEL(1);
		bestMovesReq.Set_NAME(mGame.CurProfile.mProfName);
		bestMovesReq.Set_MOVES(111);
		bestMovesReq.Set_ICONID(2);
		bestMovesReq.Set_SCORE(111);
	
		bestMovesReq.Send(OnLeaderboardResponse);

		var bestTimesReq = new LogEventRequest_LEADERBOARD_TIMES();
		bestTimesReq.Set_LEVEL(1);
		bestTimesReq.Set_NAME(mGame.CurProfile.mProfName);
		bestTimesReq.Set_TIME(120); 
		bestTimesReq.Set_ICONID(3);
		bestTimesReq.Set_SCORE(120);
		bestTimesReq.Send(OnLeaderboardResponse);
	}

	void OnLeaderboardResponse(LogEventResponse obj)
	{
	}
}

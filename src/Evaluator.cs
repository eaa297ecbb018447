/*
 * Finds runs of three or more matching symbols on the tile grid, then pops them and reports each
 * run. After GAME_START, LateUpdate runs CheckForWins, CheckDups and TriggerWins in that order.
 * CheckForWins fills mTotalMatches with one list per run and mTotalSymbols with every matched
 * symbol. CheckDups flags symbols that sit in more than one run. TriggerWins pops each symbol's
 * tile once, invokes OnWin once per run, then clears both lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class MatchResult : UnityEvent<List<Symbol>> { }

public class Evaluator : MonoBehaviour
{
    private bool mIsRunning;

	private List<Symbol> mLocalMatches = new List<Symbol> ();
	private List<Symbol> mTotalSymbols = new List<Symbol> ();
	private List<List<Symbol>> mTotalMatches = new List<List<Symbol>> ();

    public MatchResult OnWin;

    void Awake()
    {
        mIsRunning = false;
        MessageDispatcher.AddListener("GAME_START", OnGameStarted, true);
    }

    void OnGameStarted(IMessage msg)
    {
        mIsRunning = true;
    }

    void LateUpdate () {
        if (!mIsRunning)
        {
            return;
        }

        CheckForWins ();
		CheckDups ();
		TriggerWins ();
    }

	/// <summary>
	/// Scans every row left to right, then every column by increasing row, tracking the current
	/// run. Each break banks the run if it reached three. A break is an empty cell, a tile with no
	/// symbol, a symbol that is falling, popping or not matchable, or a change of symbol id. With
	/// bankWins false, the runs found are discarded and only the result is returned.
	/// </summary>
	public bool CheckForWins(bool bankWins = true)
	{
		mTotalMatches.Clear ();

		Symbol sym;
		Symbol.SYM_IDS currentType = Symbol.SYM_IDS.S_EMPTY;

		int currentMatches = 0;

		for (int row = 0; row < Globals.MAX_ROW; ++row) {
			// Banks a run that reached the end of the previous row before a new one starts.
			if (currentMatches >= 3) {
				BankWin ();
			}

			mLocalMatches.Clear ();
			currentMatches = 0;

			for (int col = 0; col < Globals.MAX_COL; ++col) {
				if (TileManager.Instance.mTileGrid [col, row] == null) {
					if (currentMatches >= 3) {
						BankWin ();
					}

					mLocalMatches.Clear ();
					currentMatches = 0;
					continue;
				}

				sym = TileManager.Instance.mTileGrid [col, row].MySymbol;

				if (sym == null) {
					if (currentMatches >= 3) {
						BankWin ();
					}

					mLocalMatches.Clear ();
					currentMatches = 0;

					continue;
				}
				if (sym.IsPendingFall () || sym.IsPopping () || !sym.CanBeMatched () || !sym.MyTile.CanBeMatched ()) {
					if (currentMatches >= 3) {
						BankWin ();
					}

					mLocalMatches.Clear ();
					currentMatches = 0;

					continue;
				}

				// Example: A A A B in a row adds the three A's; at B it banks [A,A,A] and starts a
				// new run holding B with a count of 1.
				if (sym.mSymbolId == currentType && sym.mSymbolId != Symbol.SYM_IDS.S_EMPTY) {
					mLocalMatches.Add (sym);

					currentMatches++;
				} else {
					if (currentMatches >= 3) {
						BankWin ();
					}

					mLocalMatches.Clear ();
					mLocalMatches.Add (sym);
					currentMatches = 1;
				}

				currentType = sym.mSymbolId;
			}
		} 

		for (int col = 0; col < Globals.MAX_COL; ++col) {
			if (currentMatches >= 3) {
				BankWin ();
			}
			
			mLocalMatches.Clear ();
			currentMatches = 0;
			
			for (int row = 0; row < Globals.MAX_ROW; ++row) {
				if (TileManager.Instance.mTileGrid [col, row] == null) {
					if (currentMatches >= 3) {
						BankWin ();
					}

					mLocalMatches.Clear ();
					currentMatches = 0;
					continue;
				}
				
				sym = TileManager.Instance.mTileGrid [col, row].MySymbol;
				
				if (sym == null) {
					if (currentMatches >= 3) {
						BankWin ();
					}

					mLocalMatches.Clear ();
					currentMatches = 0;
					
					continue;
				}
				if (sym.IsPendingFall () || sym.IsPopping () || !sym.CanBeMatched () || !sym.MyTile.CanBeMatched ()) {
					if (currentMatches >= 3) {
						BankWin ();
					}

					mLocalMatches.Clear ();
					currentMatches = 0;
					
					continue;
				}
				
				if (sym.mSymbolId == currentType && sym.mSymbolId != Symbol.SYM_IDS.S_EMPTY) {
					mLocalMatches.Add (sym);
					
					currentMatches++;
				} else {
					if (currentMatches >= 3) {
						BankWin ();
					}

					mLocalMatches.Clear ();
					mLocalMatches.Add (sym);
					currentMatches = 1;
				}
				
				currentType = sym.mSymbolId;
			}
		} 

		// Banks a run that ended at the last cell of the last column.
		if (currentMatches >= 3) {
			BankWin ();
		}

		mLocalMatches.Clear ();

		int count = mTotalMatches.Count ();

		if (!bankWins) {
			mTotalSymbols.Clear ();
			mTotalMatches.Clear ();
		}

		return count > 0;
	}

	private void BankWin()
	{
		List<Symbol> syms = new List<Symbol> ();

		for (int i = 0; i < mLocalMatches.Count; ++i) {
			Symbol s = mLocalMatches [i];
			syms.Add (s);

			mTotalSymbols.Add (s);
		}

		mTotalMatches.Add (syms);

		mLocalMatches.Clear ();
	}

	private void CheckDups()
	{
		// Grouping by symbol and skipping the first of each group leaves only symbols found in two
		// or more runs, such as one shared by a row and a column.
		IEnumerable<Symbol> dups = mTotalSymbols.GroupBy (s => s)
											.SelectMany(grp => grp.Skip (1));

		for (IEnumerator<Symbol> dup = dups.GetEnumerator (); dup.MoveNext ();) {
			Symbol s = dup.Current;

			s.mIsUsedMoreThanOnce = true;
		}
	}

	private void TriggerWins()
	{
		// Distinct keeps a symbol shared by two runs from being popped twice.
		foreach(Symbol sym in mTotalSymbols.Distinct())
		{
			if (sym.MyTile != null) {
				sym.MyTile.Pop (false, false);
			}
		}

		foreach (List<Symbol> syms in mTotalMatches) {
			if (OnWin != null) {
				OnWin.Invoke (syms);
			}
		}

		mTotalSymbols.Clear ();
		mTotalMatches.Clear ();
	}
}

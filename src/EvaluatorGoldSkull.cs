/*
 * Each frame after GAME_START, scans the whole tile grid and pops the tile of every S_BOTTOMFEEDER
 * symbol that TileManager reports as having no tile beneath it. A bottom feeder is therefore
 * removed as soon as nothing lies below it in the grid.
 */
using UnityEngine;
using com.ootii.Messages;

public class EvaluatorGoldSkull : MonoBehaviour {
    private bool mIsRunning;
    // Use this for initialization
    void Awake()
    {
        mIsRunning = false;
        MessageDispatcher.AddListener("GAME_START", OnGameStarted, true);
    }

    void OnGameStarted(IMessage msg)
    {
        mIsRunning = true;
    }

    // Update is called once per frame
    void Update ()
    {
        EvaluateGoldSkull();
    }

    void EvaluateGoldSkull()
    {
        // Before GAME_START nothing is removed, even though Update already calls this method.
        if (!mIsRunning)
            return;

        for (int row = 0; row < Globals.MAX_ROW; ++row)
        {
            for (int col = 0; col < Globals.MAX_COL; ++col)
            {
                if (TileManager.Instance.mTileGrid[col, row] == null)
                    continue;

                Symbol sym = TileManager.Instance.mTileGrid[col, row].MySymbol;

                if (sym == null)
                    continue;

                if (sym.mSymbolId == Symbol.SYM_IDS.S_BOTTOMFEEDER)
                {
                    Tile tileDn = TileManager.Instance.GetNeighborDn(sym.MyTile);

                    if (tileDn == null)
                    {
                        sym.MyTile.Pop(false, false);
                    }
                }
            }
        }
    }
}

/*
 * Builds and owns the board. CreateGrid parses four comma-and-newline text layouts into Tiles
 * stored in mTileGrid[col, row], gives each tile a starting symbol while steering away from
 * ready-made runs of three, then lays border pieces around the occupied cells. The same grid
 * answers the neighbour lookups that Tile uses for spawning and rock bumps, and FindTileByPos,
 * which maps a position to a cell. Between the GAME_START and GAME_END messages, Update runs a
 * repeating diagonal sheen sweep. Cells are 66 units apart, with x growing by column and y falling
 * by row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.ootii.Messages;

public class TileManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Tile and other classes reach the grid through it.
    /// </summary>
    public static TileManager Instance;

    public Transform mTileRoot = null;
    public Tile mTilePrefab = null;

    public Transform mBorderRoot = null;
    public GameObject mBorderLeftPrefab = null;
    public GameObject mBorderRightPrefab = null;
    public GameObject mBorderTopPrefab = null;
    public GameObject mBorderBotPrefab = null;
    public GameObject mBorderBLPrefab = null;
    public GameObject mBorderTLPrefab = null;
    public GameObject mBorderBRPrefab = null;
    public GameObject mBorderTRPrefab = null;
    public GameObject mBorderInnerBLPrefab = null;
    public GameObject mBorderInnerTLPrefab = null;
    public GameObject mBorderInnerBRPrefab = null;
    public GameObject mBorderInnerTRPrefab = null;


    /// <summary>
    /// Indexed [column, row], sized MAX_COL by MAX_ROW whatever the layout size. Cells with no tile
    /// stay null, which the neighbour lookups return as-is.
    /// </summary>
    public Tile[,] mTileGrid;

    bool mIsRunning = false;
    /// <summary>
    /// The first sweep starts 2 s after the game starts. Update then resets the timer to 10 s after
    /// each sweep.
    /// </summary>
    public float mTimer = 2.0f;

    void Awake()
    {
        Instance = this;
        
        mIsRunning = false;
        MessageDispatcher.AddListener("GAME_START", OnGameStarted, true);
        MessageDispatcher.AddListener("GAME_END", OnGameEnded, true);
    }

    private void OnDestroy()
    {
        MessageDispatcher.RemoveListener("GAME_START", OnGameStarted, true);
        MessageDispatcher.RemoveListener("GAME_END", OnGameEnded, true);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount and the child indices stay
    /// stable while these loops run. mTileGrid still holds the old references until the next
    /// CreateGrid.
    /// </summary>
    public void Reset()
    {
        // Clear grid
        for (int i = 0; i < mTileRoot.transform.childCount; i++)
        {
            Destroy(mTileRoot.transform.GetChild(i).gameObject);
        }

        // Clear Border
        for (int i = 0; i < mBorderRoot.transform.childCount; i++)
        {
            Destroy(mBorderRoot.transform.GetChild(i).gameObject);
        }
    }

    void OnGameEnded(IMessage msg)
    {
        mIsRunning = false;

        // Every child of mTileRoot is assumed to carry a Tile component.
        for (int i = 0; i < mTileRoot.transform.childCount; i++)
        {
            mTileRoot.transform.GetChild(i).GetComponent<Tile>().CanSpawn = false;
        }
    }

    void OnGameStarted(IMessage msg)
    {
        mIsRunning = true;
    }

    public void ClearBonusHover()
    {
        for (int i = 0; i < mTileRoot.transform.childCount; i++)
        {
            mTileRoot.transform.GetChild(i).GetComponent<Tile>().ClearBonusHover();
        }
    }

    /// <summary>
    /// Counts down only while a game is running. Each expiry launches a new RunSheen coroutine.
    /// </summary>
    private void Update()
    {
        if (!mIsRunning)
            return;

        mTimer -= Time.deltaTime;
        if (mTimer <= 0)
        {
            mTimer = 10.0f;
            StartCoroutine(RunSheen());
        }
    }

    /// <summary>
    /// Walks the grid in anti-diagonals: slice s visits cells with column + row = s, from the
    /// highest column down. With 3 rows and 3 columns, slice 2 visits (2,0), (1,1), (0,2). Each
    /// slice waits 0.1 s, so a full sweep takes (rows + cols - 1) × 0.1 s. Only gold tiles react,
    /// through Tile.Sheen.
    /// </summary>
    IEnumerator RunSheen()
    {
        var rows = Globals.MAX_ROW;
        var cols = Globals.MAX_COL;

        for (int slice = 0; slice < rows + cols - 1; ++slice)
        {
            /* endpoints */
            int z1 = slice < rows ? 0 : slice - rows + 1;
            // z1 is bounded by the row count and z2 by the column count. The checks below skip
            // coordinates that still fall outside the grid.
            int z2 = slice < cols ? 0 : slice - cols + 1;

            /* upward slice */
            for (int a = slice - z2; a >= z1; --a)
            {
                if (a >= Globals.MAX_COL)
                    continue;

                if ((slice - a) >= Globals.MAX_ROW)
                    continue;

                if ((mTileGrid[a, slice - a] != null))
                {
                    mTileGrid[a, slice - a].Sheen();
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Each string holds one line per row and one comma-separated value per column. tiles uses 1
    /// for a tile, 2 for a web tile and anything else for no tile. shapes gives a symbol id, or 0
    /// for a random one. locked uses 1 for gold, and rocked gives the rock hit count. The row count
    /// comes from tiles, so the other three must have at least as many rows and cells.
    /// </summary>
    public void CreateGrid(string tiles, string shapes, string locked, string rocked)
    {
        // Carriage returns and spaces are stripped first, so CRLF text and padded cells still
        // split and parse cleanly.
        shapes = shapes.Replace("\r", string.Empty);
        tiles = tiles.Replace("\r", string.Empty);
        locked = locked.Replace("\r", string.Empty);
        rocked = rocked.Replace("\r", string.Empty);

        shapes = shapes.Replace(" ", string.Empty);
        tiles = tiles.Replace(" ", string.Empty);
        locked = locked.Replace(" ", string.Empty);
        rocked = rocked.Replace(" ", string.Empty);

        string[] rows = tiles.Split('\n');
        string[] rowsShapes = shapes.Split('\n');
        string[] rowsLocked = locked.Split('\n');
        string[] rowsRocked = rocked.Split('\n');
        // A new array replaces the old one on each call. Tiles from an earlier call are only
        // removed by Reset.
        mTileGrid = new Tile[Globals.MAX_COL, Globals.MAX_ROW];

        for (int y = 0; y < rows.Length; y++)
        {
            string[] cols = rows[y].Split(',');
            string[] colShapes = rowsShapes[y].Split(',');
            string[] colLocked = rowsLocked[y].Split(',');
            string[] colRocked = rowsRocked[y].Split(',');

            int[] allowedSymbols = SymbolManager.Instance.GetUsedSymbols();

            for (int x = 0; x < cols.Length; x++)
            {
                // 1 indicates a real cell, 0 indicates no tile, 2 indicates web tile
                if (cols[x] == "1" || cols[x]=="2")
                {
                    // Create the tile object
                    Tile t = Instantiate(mTilePrefab, mTileRoot);
                    // Row y sits at y = -66·y, so row 0 is at the top and rows run downward.
                    t.transform.localPosition = new Vector3(x * 66, -y * 66, 0);
                    t.Row = y;
                    t.Col = x;

                    // is locked
                    int lockedValue;
                    // A failed parse leaves 0, so a missing or non-numeric locked or rocked value
                    // means plain.
                    int.TryParse(colLocked[x], out lockedValue);
                    int rockedValue;
                    int.TryParse(colRocked[x], out rockedValue);
                    
                    int shapeValue = 0;
                    // When the shape cell is not a number, the tile is created without a symbol,
                    // and its gold and rock values are not applied.
                    if (int.TryParse(colShapes[x],out shapeValue))
                    {
                        // Create a symbol if that space is free
                        if (shapeValue == 0)
                        {
                            // Do not repeat any immediate symbols
                            List<int> avail = new List<int>();
                            
                            // Try not to put same tiles beside each other
                            for (int i = 0; i < allowedSymbols.Length; i++)
                            {
                                // avail starts as every allowed id. Ids that would complete a run
                                // of three are removed below.
                                avail.Add(allowedSymbols[i]);
                            }

                            // rand stays true only when no rule below removed anything, and the
                            // draw then uses the full allowed list.
                            bool rand = true;
                            // Test for matches
                            if (x >= 2 || y >= 2)
                            {
                                // If the two tiles to the left share an id, that id is removed.
                                // For example, ids 4,4 at x-2 and x-1 stop this cell from being 4.
                                if (x >= 2 && mTileGrid[x-2, y]!=null && mTileGrid[x-1, y]!=null)
                                {
                                    if (mTileGrid[x - 2, y].MySymbol.mSymbolId == mTileGrid[x - 1, y].MySymbol.mSymbolId)
                                    {
                                        avail.Remove((int)mTileGrid[x - 2, y].MySymbol.mSymbolId);
                                        rand = false;
                                    }
                                }
                                // The same rule applies to the two tiles directly above.
                                if (y >= 2 && mTileGrid[x, y-2] != null && mTileGrid[x, y-1] != null)
                                {
                                    if (mTileGrid[x, y-2].MySymbol.mSymbolId == mTileGrid[x, y-1].MySymbol.mSymbolId)
                                    {
                                        avail.Remove((int)mTileGrid[x, y-2].MySymbol.mSymbolId);
                                        rand = false;
                                    }
                                }

                                // Fixed (non-zero) shapes one and two cells to the right are also
                                // excluded, since those cells are filled later in this row.
                                if (x < colShapes.Length - 1)
                                {
                                    int neighbor;
                                    if (int.TryParse(colShapes[x + 1], out neighbor))
                                    {
                                        if (neighbor != 0)
                                        {
                                            avail.Remove(neighbor);
                                            rand = false;
                                        }
                                    }
                                    if (x < colShapes.Length - 2)
                                    {
                                        if (int.TryParse(colShapes[x + 2], out neighbor))
                                        {
                                            if (neighbor != 0)
                                            {
                                                avail.Remove(neighbor);
                                                rand = false;
                                            }
                                        }
                                    }
                                }
                                // Fixed shapes one and two rows below are excluded as well. Those
                                // rows are re-split here because they have not been parsed yet.
                                if (y < rowsShapes.Length - 1)
                                {
                                    int neighbor;
                                    string[] colShapesDn = rowsShapes[y + 1].Split(',');
                                    if (x < colShapesDn.Length && int.TryParse(colShapesDn[x], out neighbor))
                                    {
                                        if (neighbor != 0)
                                        {
                                            avail.Remove(neighbor);
                                            rand = false;
                                        }
                                    }
                                    if (y < rowsShapes.Length - 2)
                                    {
                                        string[] colShapesDn2 = rowsShapes[y + 2].Split(',');
                                        if (x < colShapesDn2.Length && int.TryParse(colShapesDn2[x], out neighbor))
                                        {
                                            if (neighbor != 0)
                                            {
                                                avail.Remove(neighbor);
                                                rand = false;
                                            }
                                        }
                                    }
                                }
                            }

                            if (rand)
                            {
                                // Completely random shape
                                shapeValue = allowedSymbols[Random.Range(0, allowedSymbols.Length)];
                            }
                            else
                            {
                                // Random but not ones next to it
                                shapeValue = avail[Random.Range(0, avail.Count)];
                            }
                        }

                        // The symbol sits at the tile's own position, and the tile keeps it as
                        // MySymbol.
                        Symbol s = SymbolManager.Instance.SpawnSymbol(t.Col * 66, -t.Row * 66, shapeValue);

                        if (cols[x]=="2")
                            s.SetWeb(true);

                        t.MySymbol = s;
                        // Links both ways: the symbol's MyTile is what CheckForSymbolSpawn uses to
                        // ignore symbols owned by other tiles.
                        t.MySymbol.MyTile = t;

                        // Only a locked value of exactly 1 makes the tile gold.
                        t.SetIsGold(lockedValue == 1);

                        t.IsRock(rockedValue);

                        s.FadeIn();

                        // Only plain tiles (not gold, not rock, not web) can become pixies.
                        // Range(0, 100) > 86 passes for 87..99, a 13% chance.
                        if (lockedValue == 0 && rockedValue == 0 && !s.IsWeb())
                        {
                            if (Random.Range(0, 100) > 86)
                            {
                                s.SetIsPixie(true);
                            }
                        }

                    }

                    // The tile is stored even when it got no symbol, so its cell counts as part of
                    // the board for neighbours and borders.
                    mTileGrid[x, y] = t;
                }
            }
        }

        // Every tile under the root is flagged only after the whole grid exists.
        for (int i = 0; i < mTileRoot.transform.childCount; i++)
        {
            mTileRoot.transform.GetChild(i).GetComponent<Tile>().CanSpawn = true;
        }


        // NOW WE BUILD THE BORDER
        BuildBorder();
    }

    /// <summary>
    /// Maps a position to its cell, returning null above the board, outside MAX_ROW/MAX_COL, or on
    /// an empty cell.
    /// </summary>
    public Tile FindTileByPos(Vector3 pos)
    {
        if (pos.y - 66 > 0)
            return null;


        // Casts truncate toward zero. For pos (140, -10): col = (int)(173/66) = 2, and row =
        // -(int)(-76/66) = -(-1) = 1.
        int row = -(int)((pos.y - 66) / 66);
        int col = (int)((pos.x + 33) / 66);

        if (row < 0 || row >= Globals.MAX_ROW)
            return null;

        if (col < 0 || col >= Globals.MAX_COL)
            return null;

        return mTileGrid[col, row];
    }

    /// <summary>
    /// Each lookup returns null for a null tile, at the grid edge in that direction, or when the
    /// neighbouring cell has no tile.
    /// </summary>
    public Tile GetNeighborUp(Tile t)
    {
        if (t == null)
            return null;

        if (t.Row == 0)
            return null;

        return mTileGrid[t.Col, t.Row - 1];
    }

    public Tile GetNeighborDn(Tile t)
    {
        if (t == null)
            return null;

        if (t.Row == Globals.MAX_ROW - 1)
            return null;

        return mTileGrid[t.Col, t.Row + 1];
    }

    public Tile GetNeighborRt(Tile t)
    {
        if (t == null)
            return null;

        if (t.Col == Globals.MAX_COL - 1)
            return null;

        return mTileGrid[t.Col + 1, t.Row];
    }

    public Tile GetNeighborLt(Tile t)
    {
        if (t == null)
            return null;

        if (t.Col == 0)
            return null;

        return mTileGrid[t.Col - 1, t.Row];
    }

    /// <summary>
    /// The diagonal lookups check both edges they cross before indexing.
    /// </summary>
    public Tile GetNeighborUpRt(Tile t)
    {
        if (t == null)
            return null;

        if (t.Row == 0)
            return null;

        if (t.Col == Globals.MAX_COL - 1)
            return null;

        return mTileGrid[t.Col + 1, t.Row - 1];
    }

    public Tile GetNeighborUpLt(Tile t)
    {
        if (t == null)
            return null;

        if (t.Row == 0)
            return null;

        if (t.Col == 0)
            return null;

        return mTileGrid[t.Col - 1, t.Row - 1];
    }

    public Tile GetNeighborDnRt(Tile t)
    {
        if (t == null)
            return null;

        if (t.Row == Globals.MAX_ROW - 1)
            return null;

        if (t.Col == Globals.MAX_COL - 1)
            return null;

        return mTileGrid[t.Col + 1, t.Row + 1];
    }

    public Tile GetNeighborDnLt(Tile t)
    {
        if (t == null)
            return null;

        if (t.Row == Globals.MAX_ROW - 1)
            return null;

        if (t.Col == 0)
            return null;

        return mTileGrid[t.Col - 1, t.Row + 1];
    }

    /// <summary>
    /// For every tile it places border pieces with identity rotation under mBorderRoot, in world
    /// space. Straight edges go where an orthogonal neighbour is missing, outer corners where two
    /// orthogonals and their diagonal are all missing, and inner pieces where the board has
    /// one-cell gaps or concave corners.
    /// </summary>
    public void BuildBorder()
    {
        for (int col = 0; col < Globals.MAX_COL; col++)
        {
            for (int row = 0; row < Globals.MAX_ROW; row++)
            {
                Tile self = mTileGrid[col, row];

                if (self == null)
                    continue;

                Tile up     = GetNeighborUp(self);
                Tile dn     = GetNeighborDn(self);
                Tile lt     = GetNeighborLt(self);
                Tile rt     = GetNeighborRt(self);
                Tile upRt   = GetNeighborUpRt(self);
                Tile upLt   = GetNeighborUpLt(self);
                Tile dnRt   = GetNeighborDnRt(self);
                Tile dnLt   = GetNeighborDnLt(self);

                if (up == null)
                {
                    // 33 is half a cell and 5 pushes the piece further out, so each edge sits 38
                    // units from the tile centre.
                    Vector3 pos = new Vector3(self.transform.position.x, self.transform.position.y + 33 + 5, self.transform.position.z);
                    Instantiate(mBorderTopPrefab, pos, Quaternion.identity, mBorderRoot);
                }

                if (dn == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x, self.transform.position.y - 33 - 5, self.transform.position.z);
                    Instantiate(mBorderBotPrefab, pos, Quaternion.identity, mBorderRoot);
                }

                if (lt == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x - 33 - 5, self.transform.position.y, self.transform.position.z);
                    Instantiate(mBorderLeftPrefab, pos, Quaternion.identity, mBorderRoot);
                }

                if (rt == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x + 33 + 5, self.transform.position.y, self.transform.position.z);
                    Instantiate(mBorderRightPrefab, pos, Quaternion.identity, mBorderRoot);
                }

                // An outer corner is placed only when both sides and the diagonal between them are
                // empty. An empty diagonal with a tile on either side is handled as a concave
                // corner further down.
                if (up == null && rt == null && upRt == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x + 33 + 5, self.transform.position.y + 33 + 5, self.transform.position.z);
                    Instantiate(mBorderTRPrefab, pos, Quaternion.identity, mBorderRoot);
                }

                if (up == null && lt == null && upLt == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x - 33 - 5, self.transform.position.y + 33 + 5, self.transform.position.z);
                    Instantiate(mBorderTLPrefab, pos, Quaternion.identity, mBorderRoot);
                }

                if (dn == null && rt == null && dnRt == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x + 33 + 5, self.transform.position.y - 33 - 5, self.transform.position.z);
                    Instantiate(mBorderBRPrefab, pos, Quaternion.identity, mBorderRoot);
                }

                if (dn == null && lt == null && dnLt == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x - 33 - 5, self.transform.position.y - 33 - 5, self.transform.position.z);
                    Instantiate(mBorderBLPrefab, pos, Quaternion.identity, mBorderRoot);
                }






                // A missing right neighbour with tiles diagonally above-right and below-right
                // means a one-cell gap to the right. Inner pieces go at the top and bottom of that
                // gap, 5 units inside the cell's height (±33 ∓ 5).
                if (dnRt != null && upRt != null && rt == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x + 33 + 5, self.transform.position.y + 33 - 5, self.transform.position.z);
                    Instantiate(mBorderInnerTLPrefab, pos, Quaternion.identity, mBorderRoot);
                    pos = new Vector3(self.transform.position.x + 33 + 5, self.transform.position.y - 33 + 5, self.transform.position.z);
                    Instantiate(mBorderInnerBLPrefab, pos, Quaternion.identity, mBorderRoot);
                }

                if (dnLt != null && upLt != null && lt == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x - 33 - 5, self.transform.position.y + 33 - 5, self.transform.position.z);
                    Instantiate(mBorderInnerTRPrefab, pos, Quaternion.identity, mBorderRoot);
                    pos = new Vector3(self.transform.position.x - 33 - 5, self.transform.position.y - 33 + 5, self.transform.position.z);
                    Instantiate(mBorderInnerBRPrefab, pos, Quaternion.identity, mBorderRoot);
                }

                // The same gap case for a missing tile above with both upper diagonals present.
                // The two pieces sit on either side near the bottom of the cell edge.
                if (upRt != null && upLt != null && up == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x + 33 + 5, self.transform.position.y - 33 + 5, self.transform.position.z);
                    Instantiate(mBorderInnerBLPrefab, pos, Quaternion.identity, mBorderRoot);
                    pos = new Vector3(self.transform.position.x - 33 - 5, self.transform.position.y - 33 + 5, self.transform.position.z);
                    Instantiate(mBorderInnerBRPrefab, pos, Quaternion.identity, mBorderRoot);
                }

                if (dnRt != null && dnLt != null && dn == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x + 33 + 5, self.transform.position.y + 33 - 5, self.transform.position.z);
                    Instantiate(mBorderInnerTLPrefab, pos, Quaternion.identity, mBorderRoot);
                    pos = new Vector3(self.transform.position.x - 33 - 5, self.transform.position.y + 33 - 5, self.transform.position.z);
                    Instantiate(mBorderInnerTRPrefab, pos, Quaternion.identity, mBorderRoot);
                }





                // Both orthogonals are present but the diagonal between them is empty. This is a
                // concave corner, and a single inner piece goes at that diagonal corner.
                if (rt != null && up != null && upRt == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x + 33 + 5, self.transform.position.y + 33 + 5, self.transform.position.z);
                    Instantiate(mBorderInnerBLPrefab, pos, Quaternion.identity, mBorderRoot);
                }

                if (lt != null && up != null && upLt == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x - 33 - 5, self.transform.position.y + 33 + 5, self.transform.position.z);
                    Instantiate(mBorderInnerBRPrefab, pos, Quaternion.identity, mBorderRoot);
                }

                if (rt != null && dn != null && dnRt == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x + 33 + 5, self.transform.position.y - 33 - 5, self.transform.position.z);
                    Instantiate(mBorderInnerTLPrefab, pos, Quaternion.identity, mBorderRoot);
                }

                if (lt != null && dn != null && dnLt == null)
                {
                    Vector3 pos = new Vector3(self.transform.position.x - 33 - 5, self.transform.position.y - 33 - 5, self.transform.position.z);
                    Instantiate(mBorderInnerTRPrefab, pos, Quaternion.identity, mBorderRoot);
                }
            }
        }
    }
}

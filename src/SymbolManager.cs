/*
 * Spawns, tracks and clears the symbol objects under one root transform, and hands them out by
 * index. SetSymbols must run before a random spawn, because SpawnSymbol draws its ids from the
 * list that SetSymbols parses. Spawned symbols go into mSymbols, which DestroySymbol,
 * GetOverlapping and PopAllSymbols all walk. PopAllSymbols stops SpawnSymbol from spawning until
 * Reset empties the list and reopens spawning.
 */
using System.Collections.Generic;
using UnityEngine;

public class SymbolManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts reach the manager through this field.
    /// </summary>
    public static SymbolManager Instance;

    public Transform mSymRoot;
    public Symbol mSymbolPrefab;
    public Symbol mClover;
    public List<Symbol> mSpecialPrefabs = new List<Symbol>();

    [Tooltip("Must be in order - match enum list")]
    public List<Sprite> mSymbolSprites = new List<Sprite>();

    /// <summary>
    /// Holds every symbol spawned since the last Reset and not yet passed to DestroySymbol.
    /// </summary>
    List<Symbol> mSymbols;
    int[] mUsedSymbols;

    bool mAllowSpawn = true;

    public int[] GetUsedSymbols() => mUsedSymbols;

    public void Reset()
    {
        // Destroy is deferred to the end of the frame, so childCount stays steady while this loop
        // walks the children.
        for (int i = 0; i < mSymRoot.transform.childCount; i++)
        {
            Destroy(mSymRoot.transform.GetChild(i).gameObject);
        }
        mSymbols = new List<Symbol>();
        mAllowSpawn = true;
    }

    void Awake()
    {
        Instance = this;
        Reset();
    }

    public Sprite GetSprite(int symId) {
        return mSymbolSprites[symId];
    }

    /// <summary>
    /// Parses a comma list such as "3, 5,x" into {3, 5}. Entries that do not parse are skipped, and
    /// the array is shrunk to the parsed count when at least one entry parses.
    /// </summary>
    public void SetSymbols(string symbols)
    {
        symbols = symbols.Trim();
        var allSymbols = symbols.Split(',');
        int curIndex = 0;
        mUsedSymbols = new int[allSymbols.Length];
        for(int i = 0; i < allSymbols.Length; i++)
        {
            int symId;
            if (int.TryParse(allSymbols[i], out symId))
            {
                mUsedSymbols[curIndex++] = symId;
            }
        }
        if (curIndex > 0 && curIndex < mUsedSymbols.Length)
        {
            System.Array.Resize(ref mUsedSymbols, curIndex);
        }
    }

    public void PopAllSymbols()
    {
        for(int i = 0; i < mSymbols.Count; i++)
        {
            mSymbols[i].Pop(true);
        }
        // Stays false until Reset, so SpawnSymbol returns null in the meantime; SpawnSpecialSymbol
        // does not check this flag.
        mAllowSpawn = false;
    }

    public Symbol SpawnSymbol(float x, float y, int symId = -1)
    {
        Symbol sym = null;

        if (!mAllowSpawn) return null;

        if (symId == -1)
        {
            // An id of -1 means a uniform pick from the list set by SetSymbols; the integer
            // Random.Range excludes its upper bound, so every entry can be drawn.
            symId = mUsedSymbols[Random.Range(0, mUsedSymbols.Length)];
        }

        // The bottom-feeder id uses the clover prefab as it is, while every other id takes the
        // shared prefab and the sprite at that index in mSymbolSprites, so that list must follow
        // the enum order.
        if(symId == (int)Symbol.SYM_IDS.S_BOTTOMFEEDER)
        {
            sym = Instantiate(mClover, mSymRoot);
        }
        else
        {
            sym = Instantiate(mSymbolPrefab, mSymRoot);
            sym.GetComponent<SpriteRenderer>().sprite = mSymbolSprites[symId];
            sym.mSymbolId = (Symbol.SYM_IDS)symId;
        }

        if(sym == null)
        {
            return null;
        }
        sym.transform.localPosition = new Vector3(x, y, 0);
        mSymbols.Add(sym);

        return sym;
    }


    public Symbol SpawnSpecialSymbol(float x, float y, int symId)
    {
        Symbol sym = null;
        // Matches against the id already set on each special prefab; when none matches, nothing is
        // spawned or tracked and null is returned.
        foreach (var item in mSpecialPrefabs)
        {
            if ((int)item.mSymbolId == symId)
            {
                sym = Instantiate(item, mSymRoot);
            }
        }

        if (sym == null)
        {
            return null;
        }
        sym.transform.localPosition = new Vector3(x, y, 0);
        mSymbols.Add(sym);

        return sym;
    }

    public void DestroySymbol(Symbol sym)
    {
        mSymbols.Remove(sym);
        Destroy(sym.gameObject);
    }

    public int GetSymbolCount() => mSymbols.Count;
    public Symbol GetSymbol(int id) => mSymbols[id];

    /// <summary>
    /// Finds another tracked symbol at exactly the same world x whose y lies below s by less than
    /// 66 units. For s at y 100, a symbol at y 50 passes both tests (34 &lt; 50 and 100 &gt; 50)
    /// and is returned, while one at y 20 fails because 34 is not below 20.
    /// </summary>
    public Symbol GetOverlapping(Symbol s)
    {
        for(int i = 0; i < mSymbols.Count; i++)
        {
            var sym = mSymbols[i];
            if(s.transform.position.x != sym.transform.position.x)
            {
                continue;
            }
            if(sym == s)
            {
                continue;
            }

            if(s.transform.position.y - 66 < sym.transform.position.y)
            {
                if (s.transform.position.y - 66 > sym.transform.position.y - 66)
                {
                    return sym;
                }
            }
        }
        return null;
    }
}

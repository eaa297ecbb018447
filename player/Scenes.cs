// The player's scenes: scene 0 (the game, its managers and the board) and scenes 1..21 (one menu each).
using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using GameSparks.Platforms;
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Scenes
{
    /// <summary>
    /// The board root, which Program.Show checks for being active before printing the grid.
    /// </summary>
    public static Transform sBoard;

    public static void Register()
    {
        SceneManager.Register(0, MainScene);
        string[] menus = { "MenuLogo", "MenuTitle", "MenuMain", "MenuProfiles", "MenuEnterName", "MenuConfirmDelete", "MenuOptions",
            "MenuStory", "MenuMap", "MenuHUD", "MenuPause", "MenuDialog", "MenuResults", "MenuFail", "MenuGameWinner",
            "MenuItemNotification", "MenuRankUp", "MenuSpinningWheel", "MenuStore", "MenuBakery", "MenuBuyDialog" };
        for (int i = 0; i < menus.Length; i++)
        {
            string name = menus[i];
            // Menus take scene numbers 1 to 21 in list order, from MenuLogo at 1 to MenuBuyDialog
            // at 21. name is declared inside the loop, so each lambda keeps its own menu.
            SceneManager.Register(i + 1, () => Menus.Build(name));
        }
    }

    // ---- scene 0 ----

    static void MainScene()
    {
        // Every root collected here starts inactive. All of them are filled and activated only at
        // the end, so no component wakes while another's references are still missing.
        List<GameObject> roots = new List<GameObject>();

        GameObject gameGo = Build.Go("Game", null, typeof(Game), typeof(PlayerStat));
        Game game = gameGo.GetComponent<Game>();
        game.mLevelDatas = LoadLevels();
        game.mAvatarList = Build.Sprites("Avatar", 8);
        string[] ranks = { "Kitchen Helper", "Dough Kneader", "Apprentice Baker", "Baker", "Pastry Cook", "Cake Decorator", "Master Baker",
            "Pastry Chef", "Pixie Friend", "Hero of Honeybrook", "Hero of Honeybrook" };
        int[] rankStars = { 0, 10, 25, 45, 70, 100, 135, 175, 220, 270, 301 };
        // There are eleven ranks, each with its star threshold. The last two share a name at 270
        // and 301 stars.
        for (int i = 0; i < ranks.Length; i++) game.mRanks.Add(new Game.RANK { stars = rankStars[i], name = ranks[i] });
        game.mPixieDustSeeker = Build.Asset("PixieDustSeeker", typeof(PixieDustSeeker), typeof(SpriteRenderer));
        game.mPixieDustTarget = Build.Go("PixieDustTarget", gameGo.transform).transform;
        game.mPixieDustTarget.position = new Vector3(800, 400, 0);
        roots.Add(gameGo);

        GameObject audioGo = Build.Go("AudioManager", null, typeof(AudioManager));
        AudioManager audio = audioGo.GetComponent<AudioManager>();
        audio.mAudioTracks = new List<AudioSource>();
        for (int i = 0; i < 8; i++) audio.mAudioTracks.Add(Build.Go("Track" + i, audioGo.transform, typeof(AudioSource)).GetComponent<AudioSource>());
        // The array length comes from AudioManager itself. Each entry gets a named clip,
        // SymbolPopped0 and so on.
        for (int i = 0; i < audio.mSymbolPopped.Length; i++) audio.mSymbolPopped[i] = new AudioClip { name = "SymbolPopped" + i };
        roots.Add(audioGo);
        // The menu music plays from the start on the primary source.
        GameObject musicGo = Build.Go("MusicManager", null, typeof(MusicManager));
        MusicManager music = musicGo.GetComponent<MusicManager>();
        game.mMenuMusic = new AudioClip { name = "MenuMusic", length = 60.0f };
        music.mPrimarySource = Build.Go("PrimarySource", musicGo.transform, typeof(AudioSource)).GetComponent<AudioSource>();
        music.mPrimarySource.clip = game.mMenuMusic;
        music.mPrimarySource.loop = true;
        // Play on awake with looping means the 60-second menu clip starts when this root is
        // activated at the end and keeps repeating.
        music.mPrimarySource.playOnAwake = true;
        roots.Add(musicGo);

        // The board: tile, symbol and border roots at one position, and the selection sprite.
        GameObject board = Build.Go("Board", null);
        // Tiles, symbols, borders and the selection all sit under this one root at (-396, 297, 0).
        board.transform.position = new Vector3(-396, 297, 0);
        sBoard = board.transform;
        Transform tiles = Build.Go("Tiles", board.transform).transform;
        Transform symbols = Build.Go("Symbols", board.transform).transform;
        Transform borders = Build.Go("Borders", board.transform).transform;
        Build.Go("Selection", board.transform, typeof(SpriteRenderer));
        game.mGameRoot = board;
        roots.Add(board);

        GameObject tmGo = Build.Go("TileManager", null, typeof(TileManager));
        TileManager tm = tmGo.GetComponent<TileManager>();
        tm.mTileRoot = tiles;
        tm.mBorderRoot = borders;
        tm.mTilePrefab = TilePrefab();
        foreach (System.Reflection.FieldInfo f in typeof(TileManager).GetFields())
        {
            // Each public GameObject field of TileManager whose name starts with mBorder gets its
            // own sprite asset, named without the m, such as Border... for mBorder....
            if (f.Name.StartsWith("mBorder") && f.FieldType == typeof(GameObject)) f.SetValue(tm, Build.Asset(Build.Named(f.Name), typeof(SpriteRenderer)));
        }
        roots.Add(tmGo);

        GameObject smGo = Build.Go("SymbolManager", null, typeof(SymbolManager));
        SymbolManager sm = smGo.GetComponent<SymbolManager>();
        sm.mSymRoot = symbols;
        // This makes 73 sprites, Symbol0 to Symbol72, indexed by symbol id.
        sm.mSymbolSprites = Build.Sprites("Symbol", 73);
        sm.mSymbolPrefab = SymbolPrefab("Symbol", Symbol.SYM_IDS.S_SYM1, null);
        sm.mClover = SymbolPrefab("Clover", Symbol.SYM_IDS.S_BOTTOMFEEDER, sm.mSymbolSprites[60]);
        sm.mClover.mCanBeMatched = false;
        // Ids 62 to 72 make eleven special prefabs, each with the sprite of the same index.
        for (int id = 62; id <= 72; id++) sm.mSpecialPrefabs.Add(SymbolPrefab("Special" + id, (Symbol.SYM_IDS)id, sm.mSymbolSprites[id]));
        roots.Add(smGo);

        roots.Add(Build.Go("Evaluator", null, typeof(Evaluator), typeof(EvaluatorGoldSkull)));
        GameObject pcGo = Build.Go("PowerupCursor", null, typeof(PowerupCursor));
        pcGo.GetComponent<PowerupCursor>().mPlayerStat = gameGo.GetComponent<PlayerStat>();
        pcGo.GetComponent<PowerupCursor>().mRoot = board.transform;
        roots.Add(pcGo);

        GameObject blipGo = Build.Go("BlipManager", null, typeof(BlipManager));
        GameObject blip = Build.Asset("ScoreBlip", typeof(TextMeshPro), typeof(ScoreBlip));
        blip.GetComponent<ScoreBlip>().mTxtMultiplier = Build.Go("TxtMultiplier", blip.transform, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        blipGo.GetComponent<BlipManager>().mBlipPrefab = blip.GetComponent<ScoreBlip>();
        blipGo.GetComponent<BlipManager>().mNumBlips = 10;
        roots.Add(blipGo);

        GameObject lmGo = Build.Go("LightningManager", null, typeof(LightningManager));
        lmGo.GetComponent<LightningManager>().mLightningBolts = new List<GameObject>();
        for (int i = 0; i < 6; i++) lmGo.GetComponent<LightningManager>().mLightningBolts.Add(Build.Go("Bolt" + i, lmGo.transform));
        roots.Add(lmGo);

        GameObject cursorGo = Build.Go("GameCursor", null, typeof(GameCursor));
        game.mGameCursor = cursorGo.GetComponent<GameCursor>();
        roots.Add(cursorGo);
        roots.Add(Build.Go("GameSparks", null, typeof(DefaultPlatform)));
        roots.Add(Build.Go("SteamAchievements", null, typeof(SteamManager), typeof(SteamAchievements)));
        roots.Add(Build.Go("DebugKeyboard", null, typeof(DebugKeyboard)));
        roots.Add(Build.Go("DebugLanguageChanger", null, typeof(DebugLanguageChanger)));
        roots.Add(Build.Go("Camera", null, typeof(Camera), typeof(CameraAdjust)));

        GameObject mmGo = Build.Go("MenuManager", null, typeof(MenuManager));
        MenuManager mm = mmGo.GetComponent<MenuManager>();
        mm.mFirstMenu = "MenuLogo";
        mm.mFadeSpeed = 4.0f;
        mm.mFaderGroup = Build.Go("Fader", mmGo.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
        // The fader starts fully transparent.
        mm.mFaderGroup.alpha = 0.0f;
        roots.Add(mmGo);

        foreach (GameObject root in roots)
        {
            // The true argument includes inactive objects, which every child is here because its
            // root is still inactive. Each component's blanks go under its own transform.
            foreach (Component c in root.GetComponentsInChildren<MonoBehaviour>(true)) Build.Fill(c, c.transform);
        }
        foreach (GameObject root in roots) root.SetActive(true);
    }

    static List<LevelAsset> LoadLevels()
    {
        List<LevelAsset> levels = new List<LevelAsset>();
        // Levels.json is read from the Resources folder next to the program and must be a JSON
        // array. Each element becomes one level, named Level1, Level2 and so on.
        JsonData data = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels.json")));
        for (int i = 0; i < data.Count; i++)
        {
            LevelAsset level = ScriptableObject.CreateInstance<LevelAsset>();
            level.name = "Level" + (i + 1);
            foreach (System.Reflection.FieldInfo f in typeof(LevelAsset).GetFields())
            {
                if (!data[i].ContainsKey(f.Name)) continue;
                JsonData v = data[i][f.Name];
                // Only public fields with a matching key are set. Strings are taken as they are.
                // Other types go through the value's text and Convert.ChangeType with the
                // invariant culture.
                f.SetValue(level, f.FieldType == typeof(string) ? (object)(string)v : Convert.ChangeType(v.ToString(), f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
            }
            // The music clips cycle in threes by level index: index 0 gets LevelMusic1, 1 gets
            // LevelMusic2, and 3 gets LevelMusic1 again.
            level.mMusicClip = new AudioClip { name = "LevelMusic" + (i % 3 + 1), length = 60.0f };
            levels.Add(level);
        }
        return levels;
    }

    static Tile TilePrefab()
    {
        GameObject go = Build.Asset("Tile", typeof(SpriteRenderer), typeof(Tile), typeof(TileSelector));
        Tile tile = go.GetComponent<Tile>();
        // Fill creates blank children for the tile's references. The loop then hides each child
        // and makes sure it has a SpriteRenderer; Add keeps one that is already there.
        Build.Fill(tile, go.transform);
        foreach (Transform child in go.transform)
        {
            child.gameObject.SetActive(false);
            Build.Add<SpriteRenderer>(child.gameObject);
        }
        // mGoGold is one of those blank children. Its idle fade calls OnFadeOutLockedComplete when
        // it finishes.
        DOTweenAnimation fade = tile.mGoGold.AddComponent<DOTweenAnimation>();
        fade.autoPlay = false;
        fade.duration = 0.5f;
        fade.onComplete.AddListener(tile.OnFadeOutLockedComplete);
        tile.mParticleTileBreak.AddComponent<ParticleSystem>();
        return tile;
    }

    static Symbol SymbolPrefab(string name, Symbol.SYM_IDS id, Sprite sprite)
    {
        GameObject go = Build.Asset(name, typeof(SpriteRenderer), typeof(Symbol), typeof(Fall), typeof(SymbolSelector), typeof(DoubleClickTest));
        go.GetComponent<SpriteRenderer>().sprite = sprite;
        Symbol sym = go.GetComponent<Symbol>();
        sym.mSymbolId = id;
        Fall fall = go.GetComponent<Fall>();
        fall.mTopSpeed = 600.0f;
        fall.mAcceleration = new Vector3(0, -3000.0f, 0);
        // The explosion is set before Fill, so Fill leaves it alone. The explosion is its own
        // asset with an AutoDestroy time of 1.0.
        sym.mPrefabExplosion = Build.Asset("Explosion", typeof(AutoDestroy));
        sym.mPrefabExplosion.GetComponent<AutoDestroy>().mTimeToDestroy = 1.0f;
        Build.Fill(sym, go.transform);
        // As with tiles, every child that Fill made starts hidden with a SpriteRenderer.
        foreach (Transform child in go.transform)
        {
            child.gameObject.SetActive(false);
            Build.Add<SpriteRenderer>(child.gameObject);
        }
        return sym;
    }
}

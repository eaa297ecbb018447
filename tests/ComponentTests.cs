/*
 * Drives single game components outside any scene: each test builds GameObjects, sets the
 * component's public fields, then either steps the engine with Frames or calls handlers directly,
 * and checks positions, sprites, ids or printed text. Run captures console output and fails the
 * test if any of it mentions an exception; Frames wraps Engine.Frame plus Input.EndFrame in Run.
 * Input, Time, Console and environment variables are static and shared by all tests, so tests that
 * change input or environment settings put them back. Expected values that depend on elapsed time
 * are computed from Time.time rather than fixed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Components that no scene holds, each placed on a GameObject of the stand-in engine.</summary>
public class ComponentTests
{
    /// <summary>Runs action with the console captured; no exception may be reported. Returns what was printed.</summary>
    public static string Run(Action action)
    {
        // Console.Out is swapped for a buffer and restored in finally, so an action that throws
        // still leaves later output going to the real console. The check runs only after the
        // restore, and any printed text containing "Exception" fails the test.
        StringWriter w = new StringWriter();
        TextWriter old = Console.Out;
        Console.SetOut(w);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(old);
        }
        Assert.DoesNotContain("Exception", w.ToString());
        return w.ToString();
    }

    public static string Frames(int n)
    {
        return Run(() =>
        {
            // A key set with SetKey counts as pressed only in the first frame, because EndFrame
            // clears the one-frame presses after each Engine.Frame while held keys stay held.
            for (int i = 0; i < n; i++)
            {
                Engine.Frame();
                Input.EndFrame();
            }
        });
    }

    static Image Icon(string name, out Sprite[] sprites)
    {
        // The four sprites get distinct names so a wrong assignment is easy to spot. Callers wire
        // the sprites into the component themselves; name only names the new GameObject.
        sprites = new Sprite[4];
        for (int i = 0; i < sprites.Length; i++) sprites[i] = new Sprite { name = "Src" + i };
        return new GameObject(name, typeof(Image)).GetComponent<Image>();
    }

    // From id 0, a press moves to each next id (wrapping) with its sprite; an enter cycles only while the button is held.
    static void CheckCycle(Image img, Func<int> id, Action down, Action enter, params Sprite[] shown)
    {
        // shown[k] is the sprite expected for id k. With three entries, three presses give ids 1,
        // 2, 0 and sprites shown[1], shown[2], shown[0], so the loop ends back at id 0.
        for (int i = 1; i <= shown.Length; i++)
        {
            down();
            Assert.Equal(i % shown.Length, id());
            Assert.Same(shown[i % shown.Length], img.sprite);
        }
        // An enter while no button is held must not change the id.
        enter();
        Assert.Equal(0, id());
        // With Mouse0 held, the same enter counts as a press and moves to id 1. Releasing the
        // button and ending the frame afterwards keeps the held key from leaking into later tests.
        Input.SetKey(KeyCode.Mouse0, true);
        enter();
        Input.SetKey(KeyCode.Mouse0, false);
        Input.EndFrame();
        Assert.Equal(1, id());
        Assert.Same(shown[1], img.sprite);
        Object.DestroyImmediate(img.gameObject);
    }

    [Fact]
    public void ButtonGoldGridCyclesThreeIdsWithShiftedSprites()
    {
        Sprite[] s;
        Image img = Icon("GoldGrid", out s);
        ButtonGoldGrid b = img.gameObject.AddComponent<ButtonGoldGrid>();
        b.mImgIcon = img;
        b.mSrc0 = s[0];
        b.mSrc1 = s[1];
        b.mSrc2 = s[2];
        // For id 0 the icon shows mSrc1, not mSrc0, so each id shows the sprite one index above
        // it.
        b.SetId(0);
        Assert.Same(s[1], img.sprite);
        CheckCycle(img, () => b.mId, b.OnPointerDown, b.OnPointerEnter, s[1], s[2], s[0]);
    }

    [Fact]
    public void ButtonRockGridCyclesFourIdsWithShiftedSprites()
    {
        Sprite[] s;
        Image img = Icon("RockGrid", out s);
        ButtonRockGrid b = img.gameObject.AddComponent<ButtonRockGrid>();
        b.mImgIcon = img;
        b.mSrc0 = s[0];
        b.mSrc1 = s[1];
        b.mSrc2 = s[2];
        b.mSrc3 = s[3];
        b.SetId(0);
        // With four ids the shift wraps: ids 0 to 3 show s1, s2, s3 and then s0.
        CheckCycle(img, () => b.mId, b.OnPointerDown, b.OnPointerEnter, s[1], s[2], s[3], s[0]);
    }

    [Fact]
    public void ButtonTileGridCyclesThreeIds()
    {
        Sprite[] s;
        Image img = Icon("TileGrid", out s);
        ButtonTileGrid b = img.gameObject.AddComponent<ButtonTileGrid>();
        b.mImgIcon = img;
        // mSrc0 is left unset; ids 0 to 2 show mSrc1 to mSrc3.
        b.mSrc1 = s[1];
        b.mSrc2 = s[2];
        b.mSrc3 = s[3];
        b.SetId(0);
        CheckCycle(img, () => b.mId, b.OnPointerDown, b.OnPointerEnter, s[1], s[2], s[3]);
    }

    [Fact]
    public void SymbolChangerCyclesThroughItsSprites()
    {
        Sprite[] s;
        Image img = Icon("SymbolChanger", out s);
        SymbolChanger b = img.gameObject.AddComponent<SymbolChanger>();
        b.mImgIcon = img;
        b.mSprites = new List<Sprite>(s);
        b.SetId(3);
        Assert.Same(s[3], img.sprite);
        // With four sprites, CycleId wraps id 3 to 0, which is the start CheckCycle requires.
        b.CycleId();
        CheckCycle(img, () => b.mId, b.OnPointerDown, b.OnPointerEnter, s);
    }

    [Fact]
    public void MapScrollerScrollsWithTheHeldPointerOnceReadyAndStopsAtItsEnds()
    {
        GameObject go = new GameObject("MapScroll");
        MapScroller map = go.AddComponent<MapScroller>();
        try
        {
            // The first frame with the pointer held at y 100 and the move to 160 both happen
            // before OnMapReady, so the map must stay at 0.
            Input.mousePosition = new Vector3(0, 100, 0);
            Input.SetKey(KeyCode.Mouse0, true);
            Frames(1);
            Input.mousePosition = new Vector3(0, 160, 0);
            Frames(1);
            Assert.Equal(0.0f, go.transform.position.y);
            map.OnMapReady();
            // After OnMapReady, the frame at 160 starts the drag, and moving to 220 then moves the
            // map by the 60-unit difference.
            Frames(1);
            Input.mousePosition = new Vector3(0, 220, 0);
            Frames(1);
            Assert.Equal(60.0f, go.transform.position.y, 3);
            Input.SetKey(KeyCode.Mouse0, false);
            // After release the map keeps moving: 15 units in the first free frame, then 15 minus
            // 10/60 in the next, giving 75 + 15 - 10/60, about 89.83.
            Frames(1);
            Assert.Equal(75.0f, go.transform.position.y, 3);
            Frames(1);
            Assert.Equal(75.0f + 15.0f - 10.0f / 60.0f, go.transform.position.y, 3);
            Input.SetKey(KeyCode.Mouse0, true);
            Frames(1);
            // Dragging far past either end must clamp the position exactly to mBot, and then to
            // mTop.
            Input.mousePosition = new Vector3(0, 5000, 0);
            Frames(1);
            Assert.Equal(map.mBot, go.transform.position);
            Input.mousePosition = new Vector3(0, -9000, 0);
            Frames(1);
            Assert.Equal(map.mTop, go.transform.position);
        }
        finally
        {
            // Input is static and shared with other tests, so the button, the pending press and
            // the pointer are reset even if an assertion failed.
            Input.SetKey(KeyCode.Mouse0, false);
            Input.EndFrame();
            Input.mousePosition = Vector3.zero;
            Object.DestroyImmediate(go);
        }
    }

    [Fact]
    public void FlasherScalesAlongItsSine()
    {
        Flasher f = new GameObject("Flasher").AddComponent<Flasher>();
        f.mMaxScale = 0.2f;
        f.mSpeed = 3.0f;
        Frames(5);
        // Time is shared and keeps advancing across tests, so the expected scale is built from the
        // current Time.time: 1 + 0.2 × sin(time × 3) on x and y, with z left at 1.
        float scale = 1.0f + 0.2f * Mathf.Sin(Time.time * 3.0f);
        Assert.Equal(new Vector3(scale, scale, 1.0f), f.transform.localScale);
        Object.DestroyImmediate(f.gameObject);
    }

    [Fact]
    public void RotateSwingsAlongItsSine()
    {
        Rotate r = new GameObject("Rotate").AddComponent<Rotate>();
        r.mOffsetAngle = 30.0f;
        r.mMaxRot = 10.0f;
        r.mSpeed = 2.0f;
        Frames(7);
        // Expected angle is 30 + 10 × sin(time × 2); only two decimals are compared, because the
        // value comes back through the rotation's euler angles.
        Assert.Equal(30.0f + 10.0f * Mathf.Sin(Time.time * 2.0f), r.transform.rotation.eulerAngles.z, 2);
        Object.DestroyImmediate(r.gameObject);
    }

    [Fact]
    public void SpriteSwapperAlternatesBetweenItsSprites()
    {
        GameObject go = new GameObject("Swapper", typeof(Image));
        // The object stays inactive until both sprites are assigned, so the component first runs
        // with its fields already set.
        go.SetActive(false);
        SpriteSwapper swap = go.AddComponent<SpriteSwapper>();
        swap.enabledSprite = new Sprite();
        swap.disabledSprite = new Sprite();
        go.SetActive(true);
        Image img = go.GetComponent<Image>();
        swap.SwapSprite();
        // The first swap shows disabledSprite, and each further swap alternates.
        Assert.Same(swap.disabledSprite, img.sprite);
        swap.SwapSprite();
        Assert.Same(swap.enabledSprite, img.sprite);
        swap.SwapSprite();
        Assert.Same(swap.disabledSprite, img.sprite);
        Object.DestroyImmediate(go);
    }

    [Fact]
    public void BackgroundLockPosHoldsItsWorldPositionWhileTheParentMoves()
    {
        GameObject parent = new GameObject("LockParent");
        GameObject bg = new GameObject("LockBackground", typeof(BackgroundLockPos));
        // Parenting with worldPositionStays false keeps the local zero, so the background starts
        // at world zero and must stay there after each parent move and frame.
        bg.transform.SetParent(parent.transform, false);
        parent.transform.position = new Vector3(120, -40, 0);
        Frames(1);
        Assert.Equal(Vector3.zero, bg.transform.position);
        parent.transform.position = new Vector3(-300, 500, 0);
        Frames(1);
        Assert.Equal(Vector3.zero, bg.transform.position);
        Object.DestroyImmediate(parent);
    }

    [Fact]
    public void MouseFollowerFollowsThePointerFromTheScreenCentre()
    {
        MouseFollower m = new GameObject("Follower").AddComponent<MouseFollower>();
        // With the 1920 × 1080 default screen, the centre is (960, 540), so a pointer at (1060,
        // 440) gives (100, -100) once useMouse is on. Before that, the follower must stay at zero.
        Input.mousePosition = new Vector3(1060, 440, 0);
        Frames(1);
        Assert.Equal(Vector3.zero, m.transform.position);
        m.useMouse = true;
        Frames(1);
        Assert.Equal(new Vector3(100, -100, 0), m.transform.position);
        Input.mousePosition = Vector3.zero;
        Object.DestroyImmediate(m.gameObject);
    }

    [Fact]
    public void CatHelperFiresItsTriggers()
    {
        GameObject go = new GameObject("Cat", typeof(Animator), typeof(CatHelper));
        CatHelper cat = go.GetComponent<CatHelper>();
        Animator anim = go.GetComponent<Animator>();
        // Right after creation the animator's last trigger is already Idle. Then each helper
        // method must fire a trigger with the same name as the method.
        Assert.Equal("Idle", anim.lastTrigger);
        Action[] calls = { cat.Idle2, cat.Lose, cat.Sleeping, cat.Wakeup, cat.Yarn, cat.Idle };
        foreach (Action call in calls)
        {
            call();
            Assert.Equal(call.Method.Name, anim.lastTrigger);
        }
        Object.DestroyImmediate(go);
    }

    [Fact]
    public void LocalizeScaleScalesTheTextByTheGamesLanguage()
    {
        // persistentDataPath reads GAME_DATA_DIR, so saved settings go to a fresh temporary
        // folder, which finally removes along with the variable.
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        GameObject gameGo = new GameObject("ScaleGame");
        // The Game stays inactive until its mixer and cursor are set, and it is activated inside
        // Run so a reported exception fails the test.
        gameGo.SetActive(false);
        Game game = gameGo.AddComponent<Game>();
        game.mAudioMixer = new AudioMixer();
        game.mGameCursor = gameGo.AddComponent<GameCursor>();
        GameObject text = new GameObject("ScaledText", typeof(TextMeshProUGUI));
        try
        {
            Run(() => gameGo.SetActive(true));
            LocalizeScale scale = text.AddComponent<LocalizeScale>();
            scale.mGerman = 0.8f;
            game.GetSettings().mLanguageId = 3;
            Frames(3);
            // Language id 3 selects the German factor: 36 × 0.8 = 28.8. Switching back to id 0
            // restores the base size of 36.
            Assert.Equal(28.8f, text.GetComponent<TextMeshProUGUI>().fontSize, 3);
            game.GetSettings().mLanguageId = 0;
            Frames(1);
            Assert.Equal(36.0f, text.GetComponent<TextMeshProUGUI>().fontSize, 3);
        }
        finally
        {
            Object.DestroyImmediate(text);
            Run(() => Object.DestroyImmediate(gameGo));
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void EventTestLogsEachEvent()
    {
        EventTest e = new GameObject("EventTest").AddComponent<EventTest>();
        PointerEventData p = new PointerEventData();
        BaseEventData b = new BaseEventData();
        string log = Run(() =>
        {
            e.OnPointerEnter(p); e.OnPointerDown(p); e.OnInitializePotentialDrag(p); e.OnBeginDrag(p); e.OnDrag(p);
            e.OnDrop(p); e.OnEndDrag(p); e.OnPointerUp(p); e.OnPointerClick(p); e.OnScroll(p); e.OnPointerExit(p);
            e.OnSelect(b); e.OnUpdateSelected(b); e.OnMove(new AxisEventData()); e.OnSubmit(b); e.OnCancel(b); e.OnDeselect(b);
        });
        // Each handler must print "On<Name> called." on its own line, in the same order as the
        // calls above.
        string expected = "";
        foreach (string name in ("PointerEnter PointerDown InitializePotentialDrag BeginDrag Drag Drop EndDrag PointerUp "
            + "PointerClick Scroll PointerExit Select UpdateSelected Move Submit Cancel Deselect").Split(' '))
        {
            expected += "On" + name + " called." + Environment.NewLine;
        }
        Assert.Equal(expected, log);
        Object.DestroyImmediate(e.gameObject);
    }

    [Fact]
    public void TestPageSwitchShowsOnePageAndWraps()
    {
        GameObject book = new GameObject("Pages");
        GameObject[] pages = new GameObject[3];
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i] = new GameObject("Page" + i);
            pages[i].transform.SetParent(book.transform, false);
        }
        TestPageSwitch pager = book.AddComponent<TestPageSwitch>();
        Frames(1);
        // After one frame only the first page is active. ShiftPage(-1) wraps from page 0 to page
        // 2, and two steps of +1 go from 2 to 0 and then to 1.
        Assert.Equal(new[] { true, false, false }, Array.ConvertAll(pages, g => g.activeSelf));
        pager.ShiftPage(-1);
        Assert.Equal(new[] { false, false, true }, Array.ConvertAll(pages, g => g.activeSelf));
        pager.ShiftPage(1);
        pager.ShiftPage(1);
        Assert.Equal(new[] { false, true, false }, Array.ConvertAll(pages, g => g.activeSelf));
        Object.DestroyImmediate(book);
    }

    [Fact]
    public void TesterPopsItsSymbols()
    {
        GameObject managerGo = new GameObject("TesterSymbols");
        managerGo.SetActive(false);
        // mSymRoot is set while the manager is inactive, so it is in place before the manager
        // first runs.
        managerGo.AddComponent<SymbolManager>().mSymRoot = managerGo.transform;
        managerGo.SetActive(true);
        GameObject boom = Engine.MakeAsset(new GameObject("TesterBoom"));
        Tester tester = new GameObject("Tester").AddComponent<Tester>();
        tester.mSymbols = new List<Symbol>();
        for (int i = 0; i < 2; i++)
        {
            Symbol sym = new GameObject("TesterSym" + i, typeof(SpriteRenderer), typeof(Symbol)).GetComponent<Symbol>();
            sym.mPrefabExplosion = boom;
            sym.transform.SetParent(managerGo.transform, false);
            tester.mSymbols.Add(sym);
        }
        tester.PopSymbols();
        Assert.True(tester.mSymbols.TrueForAll(s => s.IsPopping()));
        Frames(30);
        // After 30 frames every popped symbol must be destroyed; a destroyed object compares equal
        // to null.
        Assert.True(tester.mSymbols.TrueForAll(s => s == null));
        GameObject explosion;
        int explosions = 0;
        // Each found clone is destroyed right away, so the next Find returns another clone. The
        // loop counts one explosion for each of the two symbols.
        for (; (explosion = GameObject.Find("TesterBoom(Clone)")) != null; explosions++) Object.DestroyImmediate(explosion);
        Assert.Equal(2, explosions);
        Object.DestroyImmediate(tester.gameObject);
        Object.DestroyImmediate(managerGo);
    }

    [Fact]
    public void Benchmark03SpawnsItsObjects()
    {
        GameObject go = new GameObject("Benchmark");
        go.SetActive(false);
        Benchmark03 bench = go.AddComponent<Benchmark03>();
        bench.NumberOfNPC = 3;
        Benchmark03 legacy = go.AddComponent<Benchmark03>();
        legacy.NumberOfNPC = 2;
        legacy.SpawnType = 1;
        legacy.TheFont = new Font();
        go.SetActive(true);
        Frames(1);
        // Only text equal to "@" is counted, so objects left over from other tests don't change
        // the counts: three from the first component and two legacy meshes from the second.
        List<TextMeshPro> tmps = new List<TextMeshPro>(Object.FindObjectsOfType<TextMeshPro>()).FindAll(t => t.text == "@");
        List<TextMesh> meshes = new List<TextMesh>(Object.FindObjectsOfType<TextMesh>()).FindAll(t => t.text == "@");
        Assert.Equal(3, tmps.Count);
        Assert.Equal(2, meshes.Count);
        Assert.True(tmps.TrueForAll(t => t.fontSize == 96 && t.color == new Color(1, 1, 0, 1) && t.alignment == TextAlignmentOptions.Center));
        Assert.True(meshes.TrueForAll(t => t.font == legacy.TheFont && t.GetComponent<Renderer>().sharedMaterial == legacy.TheFont.material
            && t.fontSize == 96 && t.color == new Color(1, 1, 0, 1)));
        tmps.ForEach(t => Object.DestroyImmediate(t.gameObject));
        meshes.ForEach(t => Object.DestroyImmediate(t.gameObject));
        Object.DestroyImmediate(go);
    }

    [Fact]
    public void AssetStoreLinkOpensItsAddress()
    {
        AssetStoreLink link = new GameObject("StoreLink").AddComponent<AssetStoreLink>();
        // Application.OpenURL prints "OpenURL: " and the address, so the captured output shows
        // which address VisitStore opened.
        Assert.Equal("OpenURL: https://www.assetstore.unity3d.com/en/#!/content/74356" + Environment.NewLine, Run(link.VisitStore));
        Object.DestroyImmediate(link.gameObject);
    }
}

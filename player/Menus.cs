// The player's scenes 1..21: one menu each, its canvas, its controls and what the menu reads.
using System;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Menus
{
    public static void Build(string name)
    {
        // The scene name "MenuHUD" does not match its type name MenuHud, so it is mapped by hand.
        // Every other name is looked up as a type in the game's assembly.
        Type type = name == "MenuHUD" ? typeof(MenuHud) : typeof(Game).Assembly.GetType(name);
        // A root with no parent starts inactive, so the menu's component does not wake before
        // Setup and Fill have set its fields. The menu is only activated at the end of Build.
        GameObject root = global::Build.Go(name, null);
        MenuBase menu = (MenuBase)root.AddComponent(type);
        // The canvas carries a CanvasGroup. Program.Usable refuses any control under a group that
        // is not interactable, so this group decides whether the menu's controls can be driven.
        Transform canvas = global::Build.Go("Canvas", root.transform, typeof(Canvas), typeof(CanvasGroup)).transform;
        // The order of these steps matters. Setup assigns the references each menu reads. Fill
        // then gives blanks only to the fields still empty. Buttons comes last, so it can find the
        // objects that Link already named after their handlers and skip those that already hold a
        // Button or Toggle.
        Setup(menu, canvas);
        global::Build.Fill(menu, canvas);
        global::Build.Buttons(menu, root.transform, canvas);
        root.SetActive(true);
    }

    /// <summary>
    /// This shorthand and the one below forward to Build, because inside this class the bare name
    /// Build means the method above.
    /// </summary>
    static GameObject Go(string name, Transform parent, params Type[] components) { return global::Build.Go(name, parent, components); }

    static GameObject Link(MonoBehaviour owner, string field, string handler, Transform parent) { return global::Build.Link(owner, field, handler, parent); }

    /// <summary>
    /// Adds a DOTweenAnimation that does not play on its own, with a duration of 0.5. It returns
    /// the same component so the call can be chained inside an assignment.
    /// </summary>
    static T Tween<T>(T c) where T : Component
    {
        DOTweenAnimation a = c.gameObject.AddComponent<DOTweenAnimation>();
        a.autoPlay = false;
        a.duration = 0.5f;
        return c;
    }

    /// <summary>
    /// Puts the animation on the object through its transform and returns the object itself, for
    /// fields that hold GameObjects.
    /// </summary>
    static GameObject Tween(GameObject go) { Tween(go.transform); return go; }

    /// <summary>
    /// Shows the current translation of the term right away. It also records the term on an I2
    /// Localize component. It reuses a TextMeshProUGUI that is already on the object.
    /// </summary>
    static TextMeshProUGUI Label(GameObject go, string term)
    {
        TextMeshProUGUI t = global::Build.Add<TextMeshProUGUI>(go);
        t.text = LocalizationManager.GetTermTranslation(term);
        go.AddComponent<Localize>().mTerm = term;
        return t;
    }

    /// <summary>
    /// Fills the fields that a menu's own code reads, chosen by the menu's runtime type. Menus
    /// without a case here get only the blanks from Fill and the buttons from Buttons.
    /// </summary>
    static void Setup(MenuBase menu, Transform canvas)
    {
        Game game = Game.Instance;
        switch (menu)
        {
            case MenuLogo logo:
                logo.mTimeToStay = 2.0f;
                // This makes two blank sprites, Logo0 and Logo1.
                logo.mLogosFromGame = global::Build.Sprites("Logo", 2);
                logo.mLogo = Go("Logo", canvas, typeof(Image)).GetComponent<Image>();
                break;
            case MenuProfiles profiles:
                // A dialog root gets an idle tween, which the menu can play on show or hide.
                profiles.mDlgRoot = Tween(Go("DlgRoot", canvas));
                Link(profiles, "mBtnCreate", "OnCreate", canvas);
                Link(profiles, "mBtnDelete", "OnDelete", canvas);
                profiles.mPlayerList = Go("PlayerList", canvas, typeof(ToggleGroup)).AddComponent<PlayerList>();
                profiles.mPlayerList.mPlayers = new List<PlayerItem>();
                // The loop builds five profile slots, Player1 to Player5. Each slot has a name
                // text, an avatar image and a toggle.
                for (int i = 0; i < 5; i++)
                {
                    // The index is copied so each lambda keeps its own slot number. Capturing i
                    // would give every slot the value 5 after the loop.
                    int id = i;
                    GameObject slot = Go("Player" + (i + 1), profiles.mPlayerList.transform);
                    PlayerItem item = slot.AddComponent<PlayerItem>();
                    item.mName = global::Build.Text("Player" + (i + 1) + "Name", slot.transform);
                    item.mAvatar = Go("Player" + (i + 1) + "Avatar", slot.transform, typeof(Image)).GetComponent<Image>();
                    // The handler runs only when a slot turns on, not when it turns off. Because
                    // all slots share one ToggleGroup, picking slot 3 calls OnProfileSelected(2)
                    // once.
                    Toggle t = global::Build.Toggle(slot, on => { if (on) profiles.OnProfileSelected(id); });
                    t.group = profiles.mPlayerList.GetComponent<ToggleGroup>();
                    profiles.mPlayerList.mPlayers.Add(item);
                }
                break;
            case MenuEnterName enter:
                enter.mTxtName = global::Build.Text("TxtName", canvas);
                enter.mErrBlank = Go("ErrBlank", canvas);
                Label(enter.mErrBlank, "Enter a profile name");
                enter.mToggleGroup = Go("Avatars", canvas, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
                // The loop builds eight avatar toggles in one group. AvatarData ids run from 0 to
                // 7, and only Avatar1 (id 0) starts on.
                for (int i = 0; i < 8; i++)
                {
                    GameObject avatar = Go("Avatar" + (i + 1), enter.mToggleGroup.transform, typeof(Image));
                    avatar.AddComponent<AvatarData>().mId = i;
                    Toggle t = global::Build.Add<Toggle>(avatar);
                    t.isOn = i == 0;
                    t.group = enter.mToggleGroup;
                }
                break;
            case MenuOptions options:
                options.mDlgRoot = Tween(Go("DlgRoot", canvas));
                Link(options, "mSliderMusic", "OnSliderMusic", canvas);
                Link(options, "mSliderSounds", "OnSliderSounds", canvas);
                Link(options, "mFullscreen", "OnToggleFullscreen", canvas);
                Link(options, "mCustomCursor", "OnToggleCursor", canvas);
                // Link returns the control's object, so the localising component and the options
                // can go on the same Dropdown.
                GameObject language = Link(options, "mLanguageDropDown", "OnLanguageChange", canvas);
                LocalizeDropdown names = language.AddComponent<LocalizeDropdown>();
                names._Terms = new List<string> { "English", "French", "Italian", "German", "Spanish", "Portuguese", "Dutch" };
                // Options are added in the same order as _Terms. Option index i therefore matches
                // term i, for example 3 is German.
                foreach (string term in names._Terms) options.mLanguageDropDown.options.Add(new Dropdown.OptionData(term));
                GameObject hints = Go("Hints", canvas);
                // The hints toggle starts from the saved setting. Its listener is attached after
                // isOn is set, so this first value does not call OnHints.
                global::Build.Add<Toggle>(hints).isOn = game.GetSettings().mHints;
                hints.GetComponent<Toggle>().onValueChanged.AddListener(options.OnHints);
                // Label object names drop the spaces, so "Custom Cursor" becomes LblCustomCursor.
                foreach (string term in new[] { "Options", "Music", "Sounds", "Fullscreen", "Custom Cursor", "Language" }) Label(Go("Lbl" + term.Replace(" ", ""), canvas), term);
                break;
            case MenuConfirmDelete confirm:
                Label(Go("LblConfirm", canvas), "Are you sure you want to delete this profile");
                break;
            case MenuMap map:
                MapScene(map, canvas);
                break;
            case MenuHud hud:
                hud.mAvatars = global::Build.Sprites("Avatar", 8);
                hud.mButtonGrid = Tween(Go("ButtonGrid", canvas));
                // The two arrays are paired by index. Slot 0 is power-up Single with field
                // mSingleVersion, and slot 3 is Bolt with mRandomVersion.
                string[] versions = { "mSingleVersion", "mKeyVersion", "mHammerVersion", "mRandomVersion" };
                string[] powerups = { "Single", "Web", "Rock", "Bolt" };
                for (int i = 0; i < 4; i++)
                {
                    // An owned power-up's slot holds its version and, while its meter is full, its button.
                    GameObject slot = Go("Btn" + powerups[i], canvas);
                    // Fields are set by name. For example, i = 1 gives mBtnWeb the slot object,
                    // and a text named KeyVersion goes into mKeyVersion.
                    typeof(MenuHud).GetField("mBtn" + powerups[i]).SetValue(hud, slot);
                    typeof(MenuHud).GetField(versions[i]).SetValue(hud, global::Build.Text(global::Build.Named(versions[i]), slot.transform));
                    // The full-meter button is named after the handler without "On", such as Web,
                    // and is placed under its slot. Link stores it in a field like mBtnWebFull.
                    Link(hud, "mBtn" + powerups[i] + "Full", "On" + powerups[i], slot.transform);
                }
                hud.mBigCombo = Go("BigCombo", canvas);
                // The combo banner starts hidden. Its tween plays on its own, and when it starts
                // it calls the fader's start, so showing the banner fades the combo text.
                hud.mBigCombo.SetActive(false);
                hud.mTxtBigCombo = global::Build.Text("TxtBigCombo", hud.mBigCombo.transform);
                ComboFader fader = hud.mTxtBigCombo.gameObject.AddComponent<ComboFader>();
                fader.mTextObj = hud.mTxtBigCombo;
                fader.mFadeTime = 1.0f;
                DOTweenAnimation banner = hud.mBigCombo.AddComponent<DOTweenAnimation>();
                banner.autoPlay = true;
                banner.onPlay.AddListener(fader.OnFadeStart);
                // Each of the five tutorial pages and the pause panel becomes a hidden object,
                // named without the leading m, such as TutorialPage3. Only the pause panel gets a
                // text.
                foreach (string page in new[] { "mTutorialPage1", "mTutorialPage2", "mTutorialPage3", "mTutorialPage4", "mTutorialPage5", "mPaused" })
                {
                    GameObject go = Go(global::Build.Named(page), canvas);
                    go.SetActive(false);
                    typeof(MenuHud).GetField(page).SetValue(hud, go);
                    if (page == "mPaused") global::Build.Text("TxtPaused", go.transform, "Paused");
                }
                break;
            case MenuPause pause:
                pause.mDlgRoot = Tween(Go("DlgRoot", canvas));
                break;
            case MenuDialog dialog:
                Link(dialog, "mBtnCancel", "OnCancel", canvas);
                break;
            case MenuResults results:
                results.mTxtHighScore = Go("TxtHighScore", canvas);
                Label(results.mTxtHighScore, "New High Score");
                results.mTxtLevelScore = global::Build.Text("TxtLevelScore", canvas);
                // TickerText goes on the same object as the score text it reads.
                results.mTxtLevelScore.gameObject.AddComponent<TickerText>();
                foreach (string star in new[] { "mStar1", "mStar2", "mStar3" })
                {
                    // The star objects Star1 to Star3 each get an image and an idle tween.
                    GameObject go = Tween(Go(global::Build.Named(star), canvas, typeof(Image)));
                    typeof(MenuResults).GetField(star).SetValue(results, go);
                }
                break;
            case MenuSpinningWheel wheel:
                // The wheel's only tween is the one that Tween puts on the Wheel object.
                wheel.mTweenAnims = new List<DOTweenAnimation> { Tween(Go("Wheel", canvas)).GetComponent<DOTweenAnimation>() };
                wheel.mSpinCurve = AnimationCurve.Linear(0, 0, 1, 1);
                wheel.mSpinSpeed = 1.0f;
                // There are 16 prize values, matched by index with the 16 text slots Value1 to
                // Value16. mValues must already be a list, because texts are added to it.
                wheel.mSpinValues = new List<int> { 5, 10, 15, 20, 25, 30, 40, 50, 60, 70, 75, 80, 90, 100, 150, 200 };
                for (int i = 0; i < 16; i++) wheel.mValues.Add(global::Build.Text("Value" + (i + 1), canvas));
                wheel.mSpinTime = 3.0f;
                wheel.mParticles = Go("Particles", canvas, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
                Link(wheel, "mBtnSpin", "OnSpin", canvas);
                break;
            case MenuStore store:
                Link(store, "mBtnBuyItems", "OnBuyItems", canvas);
                break;
            case MenuBakery bakery:
                bakery.mCamSpots = new List<Transform>();
                for (int i = 0; i < 3; i++)
                {
                    Transform spot = Go("CamSpot" + i, canvas).transform;
                    // The three camera spots sit 10 units apart at z = -10: (0,0,-10), (10,0,-10)
                    // and (20,0,-10).
                    spot.position = new Vector3(i * 10.0f, 0, -10.0f);
                    bakery.mCamSpots.Add(spot);
                }
                bakery.mSmoothTime = 0.3f;
                bakery.mCamRotTime = 1.0f;
                Link(bakery, "mBtnRight", "OnCamRight", canvas);
                Link(bakery, "mBtnLeft", "OnCamLeft", canvas);
                Link(bakery, "mBtnBuy", "OnBuy", canvas);
                break;
            case MenuBuyDialog buy:
                buy.mDlgRoot = Tween(Go("DlgRoot", canvas));
                Link(buy, "mBtnUpgrade", "OnUpgrades", canvas);
                Link(buy, "mBtnDesert", "OnDeserts", canvas);
                // The row prefab is an asset, so it stays inert and is only used as a template.
                buy.mBuyablePrefab = BuyablePrefab();
                buy.mNotEnoughGold = Go("NotEnoughGold", canvas);
                buy.mNotEnoughGoldValue = global::Build.Text("NotEnoughGoldValue", buy.mNotEnoughGold.transform);
                // The not-enough-gold notice is built with its value text and then hidden.
                buy.mNotEnoughGold.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Builds one store row as an asset. The named texts and the Buy button are set first, then
    /// Fill makes blanks for the rest.
    /// </summary>
    static Buyable BuyablePrefab()
    {
        GameObject go = Engine.MakeAsset(new GameObject("Buyable"));
        Buyable row = go.AddComponent<Buyable>();
        row.mName = global::Build.Text("ItemName", go.transform);
        row.mDescription = global::Build.Text("ItemDescription", go.transform);
        row.mBuyButton = Go("Buy", go.transform, typeof(Button)).GetComponent<Button>();
        row.mBuyButtonText = global::Build.Text("BuyText", row.mBuyButton.transform);
        row.mBuyButtonCost = global::Build.Text("BuyCost", row.mBuyButton.transform);
        global::Build.Fill(row, go.transform);
        // mPurchased is created by Fill as a blank object, so it must be hidden only after the
        // Fill call. The row starts as not purchased.
        row.mPurchased.SetActive(false);
        return row;
    }

    static void MapScene(MenuMap map, Transform canvas)
    {
        // The three mode controls are made by Link and then put into one ToggleGroup on the
        // canvas, so only one mode can be on at a time.
        Link(map, "mTglTimed", "OnTimed", canvas);
        Link(map, "mTglMoves", "OnMoves", canvas);
        Link(map, "mTglRelaxed", "OnRelaxed", canvas);
        ToggleGroup modes = canvas.gameObject.AddComponent<ToggleGroup>();
        map.mTglTimed.group = modes;
        map.mTglMoves.group = modes;
        map.mTglRelaxed.group = modes;
        Link(map, "mBtnSpinner", "OnSpinWheel", canvas);
        // The spin button's label is created as a child of whatever object Link made for
        // mBtnSpinner.
        map.mTxtSpinButton = global::Build.Text("TxtSpinButton", map.mBtnSpinner.transform);
        Link(map, "mBtnLeaderboards", "OnLeaderboards", canvas);

        // The header gets its move and time groups first, and Fill supplies the rest. It starts
        // hidden, and every level dot keeps a reference to it.
        GameObject header = Go("Header", canvas);
        Header h = header.AddComponent<Header>();
        h.mMovesGroup = Go("MovesGroup", header.transform);
        h.mTimesGroup = Go("TimesGroup", header.transform);
        h.mMovesNum = global::Build.Text("MovesNum", h.mMovesGroup.transform);
        h.mTimeNum = global::Build.Text("TimeNum", h.mTimesGroup.transform);
        global::Build.Fill(h, header.transform);
        header.SetActive(false);

        GameObject dots = Go("Dots", canvas);
        map.mDotManager = dots.AddComponent<LevelDotManager>();
        List<Sprite> sprites = global::Build.Sprites("Dot", 5);
        // The loop builds 100 level dots. mNormalizedVertScroll runs from 0 to 1 in steps of 1/99:
        // Dot1 is 0, Dot50 is 49/99 ≈ 0.495 and Dot100 is 1.
        for (int i = 0; i < 100; i++)
        {
            GameObject go = Go("Dot" + (i + 1), dots.transform, typeof(Image));
            global::Build.Text("Caption", go.transform);
            Tween(go.transform);
            LevelDot dot = go.AddComponent<LevelDot>();
            // The five blank sprites Dot0 to Dot4 map in order to open, closed, selected, star and
            // gray star. All dots share these five sprites.
            dot.mOpen = sprites[0];
            dot.mClosed = sprites[1];
            dot.mSelected = sprites[2];
            dot.mStar = sprites[3];
            dot.mStarGray = sprites[4];
            dot.mNormalizedVertScroll = i / 99.0f;
            dot.mGoHeader = header;
            // Fields mStar1 to mStar3 of each dot get child images Star1 to Star3.
            for (int s = 1; s <= 3; s++) typeof(LevelDot).GetField("mStar" + s).SetValue(dot, Go("Star" + s, go.transform, typeof(Image)).GetComponent<Image>());
            dot.mSndSelect = new AudioClip { name = "SndSelect" };
            // Pointer events reach the dot's handlers through an EventTrigger, whose entries
            // ignore the event data.
            EventTrigger trigger = go.AddComponent<EventTrigger>();
            Entry(trigger, EventTriggerType.PointerEnter, dot.OnPointerEnter);
            Entry(trigger, EventTriggerType.PointerExit, dot.OnPointerExit);
            Entry(trigger, EventTriggerType.PointerClick, dot.OnPointerClick);
        }

        GameObject panel = Go("LeaderboardPanel", canvas);
        map.mLeaderboards = panel;
        Leaderboard board = panel.AddComponent<Leaderboard>();
        board.mAnim = Tween(panel.transform).GetComponent<DOTweenAnimation>();
        board.mAvatars = global::Build.Sprites("Avatar", 8);
        board.mLeaderboardEntries = new List<LeaderboardEntry>();
        // The loop builds 25 rows. Each row names its four texts with the row number, such as
        // Row7Score, and Fill makes blanks for anything else the entry reads.
        for (int i = 0; i < 25; i++)
        {
            GameObject row = Go("Row" + (i + 1), panel.transform);
            LeaderboardEntry entry = row.AddComponent<LeaderboardEntry>();
            entry.mRank = global::Build.Text("Row" + (i + 1) + "Rank", row.transform);
            entry.mName = global::Build.Text("Row" + (i + 1) + "Name", row.transform);
            entry.mMovesOrTime = global::Build.Text("Row" + (i + 1) + "MovesOrTime", row.transform);
            entry.mScore = global::Build.Text("Row" + (i + 1) + "Score", row.transform);
            global::Build.Fill(entry, row.transform);
            board.mLeaderboardEntries.Add(entry);
        }
        // Buttons makes a Button for each of the board's On... handlers with no parameters, named
        // without "On". The lookups below find the objects of those names. Find returns null for a
        // name that no handler produced.
        global::Build.Buttons(board, panel.transform, panel.transform);
        Go("DebugSendScore", panel.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(board.DebugSendScore);
        board.mBtnBestMoves = global::Build.Find(panel.transform, "BestMoves").GetComponent<Button>();
        board.mBtnBestTimes = global::Build.Find(panel.transform, "BestTime").GetComponent<Button>();
        // mBtnTop10 is taken from the object named Top25.
        board.mBtnTop10 = global::Build.Find(panel.transform, "Top25").GetComponent<Button>();
        board.mBtnMyScore = global::Build.Find(panel.transform, "MyScore").GetComponent<Button>();
        // Fill runs after the buttons are assigned, so it only blanks references that are still
        // empty. The whole panel is then hidden.
        global::Build.Fill(board, panel.transform);
        panel.SetActive(false);
    }

    /// <summary>
    /// Wraps a parameterless action as an EventTrigger callback of the given event type, discarding
    /// the event data.
    /// </summary>
    static void Entry(EventTrigger trigger, EventTriggerType type, Action call)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(data => call());
        trigger.triggers.Add(entry);
    }
}

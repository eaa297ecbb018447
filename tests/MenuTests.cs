/*
 * Drives the built player through its menus with command scripts, then checks the echoed output
 * and the files it saved. Tests that need an existing player build a temporary data dir with
 * Saved. Saved runs the game's own Profile and Settings saving with GAME_DATA_DIR pointed at that
 * dir, and the dir is then handed to PlayerRun.Start. Afterwards LoadProfile and LoadSettings read
 * back what the player wrote, in the same way. ToMain and ToMap are script prefixes, and Number
 * and Count pull values out of the text each show printed.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The jobs of the menus, run through the player; saved data made with the game's own Profile and Settings.</summary>
public class MenuTests
{
    /// <summary>
    /// Waits out the opening screens, clicks Start and waits again; with a profile in use the
    /// scripts built on it then see MenuMain.
    /// </summary>
    public const string ToMain = "wait 5\nclick Start\nwait 2\n";
    /// <summary>
    /// Adds a click on Play to ToMain, so scripts built on it begin on the map.
    /// </summary>
    public const string ToMap = ToMain + "click Play\nwait 2\n";

    /// <summary>A data dir holding Ann in slot 0 (in use, no story left to tell unless the action says so) and settings when given.</summary>
    public static string Saved(Action<Profile> profile, Action<Settings> settings = null)
    {
        // A GUID in the name gives each call its own directory, so one test's saves never show up
        // in another's.
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        InDir(dir, () =>
        {
            Profile p = new Profile();
            p.mProfName = "Ann";
            p.mInUse = true;
            // Marks mTalkDialog entries 0 to 9 as told, so the map opens without a story unless
            // the action clears one.
            for (int i = 0; i < 10; i++) p.mTalkDialog[i] = true;
            // The caller's action runs after these defaults, so it can override any of them before
            // the save.
            profile(p);
            // Always slot 0, which the profiles menu lists as Player1.
            p.Save(0);
            // Without a settings action no settings file is written.
            if (settings == null) return;
            Settings s = new Settings();
            settings(s);
            s.Save();
        });
        return dir;
    }

    /// <summary>
    /// Reads the profile in the given slot as the player left it, by running Profile.Load with
    /// GAME_DATA_DIR set to dir.
    /// </summary>
    public static Profile LoadProfile(string dir, int slot)
    {
        Profile p = new Profile();
        InDir(dir, () => p.Load(slot));
        return p;
    }

    public static Settings LoadSettings(string dir)
    {
        Settings s = new Settings();
        // s.Load is passed as a method group, so it runs inside InDir while the variable is set.
        InDir(dir, s.Load);
        return s;
    }

    /// <summary>
    /// Points GAME_DATA_DIR at dir only while a runs and clears it in finally, even when a throws.
    /// The variable is process-wide, and parallel test runs are turned off for the whole assembly
    /// in ProfileTests.cs.
    /// </summary>
    static void InDir(string dir, Action a)
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        try { a(); }
        finally { Environment.SetEnvironmentVariable("GAME_DATA_DIR", null); }
    }

    /// <summary>
    /// Returns the number after "label: " with thousands commas removed, e.g. "Gold: 1,234" gives
    /// 1234. The first match wins, and "Gold: " also matches inside "AvailGold: ". With no match,
    /// Groups[1].Value is empty and int.Parse throws FormatException.
    /// </summary>
    public static int Number(string text, string label)
    {
        return int.Parse(Regex.Match(text, label + ": ([0-9,]+)").Groups[1].Value.Replace(",", ""));
    }

    /// <summary>
    /// Counts non-overlapping literal occurrences; Regex.Escape keeps characters in paths, such as
    /// '.' or '\\', from acting as pattern syntax.
    /// </summary>
    public static int Count(string text, string part)
    {
        return Regex.Matches(text, Regex.Escape(part)).Count;
    }

    [Fact]
    public void SplashFilesInTheBrandingFolderShowBeforeTheGamesLogo()
    {
        // Created next to Player.dll, the directory PlayerRun starts the player from, and deleted
        // in finally so later runs see no splash files.
        string branding = Path.Combine(AppContext.BaseDirectory, "Branding");
        Directory.CreateDirectory(branding);
        byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 1, 0, 0, 0, 0, 200, 8, 2 };
        File.WriteAllBytes(Path.Combine(branding, "Splash1.png"), png);
        File.WriteAllBytes(Path.Combine(branding, "Splash2.png"), png);
        try
        {
            // The first show comes half a second after ToMain's wait 5 and must find the logo; the
            // second comes two seconds later and must find the title.
            PlayerRun run = PlayerRun.Start("wait 5.5\nshow\nwait 2\nshow\n");
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Equal(1, Count(run.Output, Path.Combine(branding, "Splash1.jpg")));
            Assert.Contains("Menus: MenuLogo", run.Show(1));
            Assert.Contains("Menus: MenuTitle", run.Show(2));
        }
        finally
        {
            Directory.Delete(branding, true);
        }
    }

    [Fact]
    public void TitleStartAsksForAProfileAndEscapeQuits()
    {
        // The first Escape closes the profiles dialog and the second quits from the title, so the
        // third show never runs, which the count of two echoes confirms.
        PlayerRun run = PlayerRun.Start("wait 5\nclick Start\nwait 1\nshow\nkey Escape\nwait 1\nshow\nkey Escape\nshow\n");
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("Menus: MenuProfiles, MenuTitle", run.Show(1));
        Assert.Equal("> show\nMenus: MenuTitle", run.Show(2).TrimEnd());
        Assert.Equal(2, Count(run.Output, "> show"));
        // Quit is the last line printed, right after the second Escape's click sound.
        Assert.EndsWith("> key Escape\nSound: ButtonClick\nQuit\n", run.Output);
    }

    [Fact]
    public void ProfilesAreCreatedSelectedDeletedAndKeptForTheNextStart()
    {
        // Creates Ann with Avatar3 in the first row, selects the second row and creates Bob there,
        // deletes Bob after the confirm dialog, then leaves.
        PlayerRun run = PlayerRun.Start(@"wait 5
click Start
wait 1
click Create
set TxtName Ann
click Avatar3
click Ok
click Player2
click Create
set TxtName Bob
click Ok
show
click Delete
show
click Ok
show
click Back
wait 1
");
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("Player1Name: Ann - Level 1\n  Player2Name: Bob - Level 1", run.Show(1));
        Assert.Contains("Menus: MenuConfirmDelete, MenuProfiles", run.Show(2));
        Assert.Contains("Player2Name: [New Player]", run.Show(3));
        // Avatar3 is stored as id 2.
        Assert.Equal(2, LoadProfile(run.DataDir, 0).mAvatarId);
        // Id 1 is the Player2 row clicked before Bob was made; it stays selected after Bob is
        // deleted.
        Assert.Equal(1, LoadSettings(run.DataDir).mCurProfileId);

        // Reusing run.DataDir makes this a second start on the same saves.
        PlayerRun again = PlayerRun.Start("wait 5\nclick Start\nwait 1\nshow\n", run.DataDir);
        Assert.Contains("Menus: MenuProfiles, MenuTitle", again.Show(1));
        Assert.Contains("Player1Name: Ann - Level 1\n  Player2Name: [New Player]", again.Show(1));

        // Damaged saves leave the defaults and a new profile in their place.
        File.WriteAllText(Path.Combine(run.DataDir, "settings.dat"), "damaged");
        File.WriteAllText(Path.Combine(run.DataDir, "playerData0.dat"), "damaged");
        // With both files damaged, Show(1) lists a new profile, and Show(2) starting with
        // MenuTitle shows the player still running after both Escapes.
        PlayerRun damaged = PlayerRun.Start("wait 5\nclick Start\nwait 1\nshow\nkey Escape\nkey Escape\nwait 1\nshow\n", run.DataDir);
        Assert.DoesNotContain("Exception", damaged.Output);
        Assert.Contains("Player1Name: [New Player]\n", damaged.Show(1));
        Assert.StartsWith("> show\nMenus: MenuTitle\n", damaged.Show(2));
    }

    [Fact]
    public void MainMenuShowsTheProfileAndLeadsToProfilesOptionsMapAndExit()
    {
        // Stars 3+3+3+3+1 = 13 show as 13/300, mMaxLevel 4 shows as Level: 5, and 1234 gold prints
        // as 1,234.
        string dir = Saved(p => { p.mGold = 1234; p.mMaxLevel = 4; p.mStars[0] = 3; p.mStars[1] = 3; p.mStars[2] = 3; p.mStars[3] = 3; p.mStars[4] = 1; });
        PlayerRun run = PlayerRun.Start(ToMain + @"show
click OnProfiles
show
click Back
wait 1
click Options
show
click Back
wait 1
click Play
wait 2
show
click Back
wait 2
click Exit
show
", dir);
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("RankName: Dough Kneader\n  Name: Ann\n  Stars: 13/300\n  Gold: 1,234\n  Level: 5", run.Show(1));
        Assert.Contains("Menus: MenuProfiles, MenuMain", run.Show(2));
        Assert.Contains("Menus: MenuOptions, MenuMain", run.Show(3));
        Assert.Contains("Menus: MenuMap", run.Show(4));
        // Exit quits the player, so the output ends with its click sound and Quit.
        Assert.EndsWith("> click Exit\nSound: ButtonClick\nQuit\n", run.Output);
    }

    [Fact]
    public void OptionsSetTheVolumesScreenCursorLanguageAndHintsAndAreKept()
    {
        // The empty action keeps Saved's defaults, which give a profile in use so ToMain reaches
        // the main menu.
        string dir = Saved(p => { });
        PlayerRun run = PlayerRun.Start(ToMain + @"click Options
set SliderMusic 0.5
set SliderSounds 0
set LanguageChange 3
show
click ToggleFullscreen
click ToggleCursor
click Hints
click Back
wait 1
", dir);
        Assert.DoesNotContain("Exception", run.Output);
        // The Contains checks tie each mixer line to the command echoed just before it: 0.5 gives
        // -6.0 dB and 0 gives -144.0 dB.
        Assert.Contains("> set SliderMusic 0.5\nMixer: MusicVolume -6.0 dB", run.Output);
        Assert.Contains("> set SliderSounds 0\nMixer: SoundsVolume -144.0 dB", run.Output);
        Assert.Contains("LblMusic: Musik\n  LblSounds: Geräusche\n  LblFullscreen: Vollbild", run.Show(1));
        Settings s = LoadSettings(dir);
        // Both volumes are written as float literals because a boxed double never equals a boxed
        // float in object.Equals.
        Assert.Equal(new object[] { 0.5f, 0.0f, 3, false, false, false }, new object[] { s.mMusic, s.mSounds, s.mLanguageId, s.mFullscreen, s.mCustomCursor, s.mHints });

        PlayerRun again = PlayerRun.Start(ToMain + "click Options\nshow\nkey Escape\nkey Escape\nwait 1\nshow\n", dir);
        // The second run's first mixer line already carries the saved volume, so it is applied at
        // start, before Options is opened.
        Assert.StartsWith("Mixer: MusicVolume -6.0 dB", again.Output.Substring(again.Output.IndexOf("Mixer")));
        Assert.Contains("LblMusic: Musik", again.Show(1));
        // The first Escape leaves Options; the second does not quit from the main menu, which the
        // last show still prints.
        Assert.StartsWith("> show\nMenus: MenuMain\n", again.Show(2));
    }

    [Fact]
    public void StoryTypesItsPagesAndOkLeadsToTheMap()
    {
        // Clearing entry 0 of mTalkDialog gives the map a story to tell.
        string dir = Saved(p => p.mTalkDialog[0] = false);
        // Show 1 catches the letter while it is still typing, and clicking the story panel
        // completes the page for show 2. Each Ok then moves on a page, and the last one ends on
        // the map.
        PlayerRun run = PlayerRun.Start(ToMap + "show\nclick MenuStory\nwait 0.1\nshow\nclick Ok\nwait 1\nshow\nclick Ok\nwait 1\nclick Ok\nwait 1.5\nshow\n", dir);
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("TxtHeader: A Letter from Pip\n  TeleTyper: Dear Ann, the village", run.Show(1));
        Assert.DoesNotContain("closed its doors.", run.Show(1));
        Assert.Contains("closed its doors.", run.Show(2));
        Assert.Contains("TeleTyper: Line up three", run.Show(3));
        Assert.Contains("Menus: MenuMap", run.Show(4));
    }

    [Fact]
    public void MapShowsBestsOnHoverSelectsOpenDotsAndPlaysTheSelection()
    {
        // Levels 1 and 2 hold 3+1 = 4 stars, so the map opens on Level 3; only level 1 has bests.
        string dir = Saved(p => { p.mMaxLevel = 2; p.mStars[0] = 3; p.mStars[1] = 1; p.mTimes[0] = 65.5f; p.mMoves[0] = 17; p.mHighScores[0] = 1234; });
        PlayerRun run = PlayerRun.Start(ToMap + @"show
hover Dot1
show
leave Dot1
click Moves
hover Dot1
show
leave Dot1
click Dot2
click Dot5
show
click SpinWheel
click Play
wait 2
show
", dir);
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("Stars: 4/300\n  Gold: 0\n  Level: 3\n  TxtLevelName: Level 3", run.Show(1));
        // The best time of 65.5 seconds prints as 01:05, dropping the fraction.
        Assert.Contains("TimeNum: 01:05\n  TopScore: 1,234\n  LevelNum: 1\n", run.Show(2));
        Assert.Contains("MovesNum: 17\n  TopScore: 1,234", run.Show(3));
        // After Moves is clicked, hovering shows the best move count instead of the time.
        Assert.DoesNotContain("TimeNum", run.Show(3));
        // Dot5 is beyond the open levels, so that click leaves Level 2 selected, and level 2 has
        // no bests to show.
        Assert.Contains("TxtLevelName: Level 2", run.Show(4));
        Assert.DoesNotContain("TopScore", run.Show(4));
        // With no spins saved there is no wheel control, and the player logs the click as an error
        // instead of failing.
        Assert.Contains("Error: no control SpinWheel", run.Output);
        Assert.Contains("Menus: MenuHUD", run.Show(5));
        // The HUD opens on the selected Level 2 in the Moves mode picked above.
        Assert.Contains("TxtLevel: Level 2\n  TxtMode: Moves Left", run.Show(5));
    }

    [Fact]
    public void ARankUpGivesSpinsThatTheWheelTurnsIntoGold()
    {
        // Stars on entries 5 to 8 add 3+3+3+1 = 10 to whatever the auto-played level earns.
        string dir = Saved(p => { p.mOwnedUuids.Remove(1); p.mOwnedUuids.Add(9); p.mStars[5] = 3; p.mStars[6] = 3; p.mStars[7] = 3; p.mStars[8] = 1; });
        // wait 40 gives Auto time to finish; Ok closes the results, and the rank-up menu follows.
        PlayerRun run = PlayerRun.Start(ToMap + "click Play\nwait 2\nclick Auto\nwait 40\nclick Ok\nwait 1\nshow\nclick Ok\nwait 2\nshow\nclick Back\nwait 2\nshow\n", dir);
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("Menus: MenuRankUp", run.Show(1));
        // The rank-up title must equal the RankName the main menu shows after Back.
        Assert.Contains("Title: " + Regex.Match(run.Show(3), "RankName: (.*)\n").Groups[1].Value + "\n", run.Show(1));
        // The pattern accepts 1 to 5 spins, singular or plural, and the map's spin button must
        // then carry that same number.
        int spins = int.Parse(Regex.Match(run.Show(1), "Spins: You got ([1-5]) more spins?!").Groups[1].Value);
        Assert.Equal(spins, Number(run.Show(2), "TxtSpinButton"));

        // A separate save with 50 gold and 2 spins; the prizes are read from the output instead of
        // being fixed in the test.
        PlayerRun wheel = PlayerRun.Start(ToMap + "click SpinWheel\nclick Spin\nwait 4\nshow\nclick Close\nclick Close\nwait 2\nshow\nclick SpinWheel\nclick Spin\nclick Close\nwait 4\nshow\nwait 4\nshow\n", Saved(p => { p.mGold = 50; p.mNumSpins = 2; }));
        Assert.DoesNotContain("Exception", wheel.Output);
        int first = Number(wheel.Show(1), "GoldValue");
        Assert.Contains("SpinsValue: 1", wheel.Show(1));
        Assert.Contains("TxtSpinButton: 1", wheel.Show(2));
        // The map's gold is the starting 50 plus the first prize.
        Assert.Equal(50 + first, Number(wheel.Show(2), "Gold"));
        // Close during the second spin does not cancel it: 4 s later the wheel shows its prize and
        // 0 spins left.
        Assert.Contains("SpinsValue: 0", wheel.Show(3));
        Assert.Equal("Menus: MenuMap", wheel.Show(4).Split('\n')[1]);
        // 4 s later the map carries both prizes on top of the starting 50.
        Assert.Equal(50 + first + Number(wheel.Show(3), "GoldValue"), Number(wheel.Show(4), "Gold"));
    }

    [Fact]
    public void StoreSellsUnlockedItemsAndTheBakeryOpensTheSameDialog()
    {
        // mMaxLevel 5 opens the store's upgrades, and 300 gold covers one purchase.
        string dir = Saved(p => { p.mMaxLevel = 5; p.mGold = 300; });
        PlayerRun run = PlayerRun.Start(ToMap + @"click Store
wait 1
click BuyItems
wait 1
show
click Buy
click Buy
show
click Deserts
show
click Cancel
wait 1.5
click Map
wait 1
click Bakery
wait 1
click CamLeft
click CamLeft
click Buy
wait 1
show
click Cancel
wait 1.5
click Map
wait 1
show
click Store
wait 1
click BuyItems
wait 1
key Escape
key Escape
wait 1.5
show
", dir);
        Assert.DoesNotContain("Exception", run.Output);
        string list = run.Show(1);
        Assert.Contains("TxtHeader: Upgrades\n  ItemName: Rolling Pin", list);
        // Three items are listed, and the Hammer is one of them.
        Assert.Equal(new[] { 3, 1 }, new[] { Count(list, "ItemName"), Count(list, "Hammer") });
        // The first Buy leaves 150 gold; the second Buy is then 50 short.
        Assert.Contains("NotEnoughGoldValue: You need 50 more gold.", run.Show(2));
        Assert.Contains("AvailGold: 150 Gold", run.Show(2));
        Assert.Contains("TxtHeader: Desserts\n  ItemName: Cupcake", run.Show(3));
        // CamLeft does not exist here, so both clicks only log errors and Buy opens the bakery's
        // buy dialog.
        Assert.Contains("Error: no control CamLeft", run.Output);
        Assert.Contains("Menus: MenuBuyDialog, MenuBakery", run.Show(4));
        Assert.Contains("Menus: MenuMap", run.Show(5));
        // Two Escapes from the item list stop on the store instead of leaving it.
        Assert.StartsWith("> show\nMenus: MenuStore\n", run.Show(6));
        Profile saved = LoadProfile(dir, 0);
        Assert.Equal(150, saved.mGold);
        // Uuids 1 and 11 are what a new profile owns, as in ProfileTests; 3 is the one purchase,
        // appended after them, and 300 − 150 leaves 150.
        Assert.Equal(new[] { 1, 11, 3 }, saved.mOwnedUuids.ToArray());
    }

    [Fact]
    public void ReachingAnItemsLevelShowsItsNoticeAfterTheResults()
    {
        // mMaxLevel 1 makes Play start level 2 in relaxed mode; once Auto finishes it, the next
        // Play starts Level 3.
        string dir = Saved(p => { p.mOwnedUuids.Remove(1); p.mOwnedUuids.Add(9); p.mMaxLevel = 1; p.mMode = Profile.MODES.M_RELAXED; });
        PlayerRun run = PlayerRun.Start(ToMap + "click Play\nwait 2\nclick Auto\nwait 40\nclick Ok\nwait 1\nshow\nkey Escape\nwait 2\nshow\nclick Play\nwait 2\nshow\n", dir);
        Assert.DoesNotContain("Exception", run.Output);
        // After Ok closes the results, the notice sits over the HUD and names the Hammer.
        Assert.Contains("Menus: MenuItemNotification, MenuHUD\n  TxtName: Hammer\n  TxtDesc: Breaks a rock of your choice.", run.Show(1));
        // Escape closes the notice and returns to the map.
        Assert.Contains("Menus: MenuMap\n", run.Show(2));
        Assert.StartsWith("> show\nMenus: MenuHUD\n", run.Show(3));
        Assert.Contains("TxtLevel: Level 3\n", run.Show(3));
    }

    [Fact]
    public void TheSavedLanguageAppliesAndTheDebugKeysSwitchTheStory()
    {
        // The settings action saves language 3, and clearing story entry 0 opens the map on the
        // letter.
        string dir = Saved(p => p.mTalkDialog[0] = false, s => s.mLanguageId = 3);
        PlayerRun run = PlayerRun.Start(ToMap + "show\nkey Alpha2\nshow\n", dir);
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("TxtHeader: Ein Brief von Pip", run.Show(1));
        // Alpha2 switches the story's language at once, and the header changes to French.
        Assert.Contains("TxtHeader: Une lettre de Pip", run.Show(2));
    }

    [Fact]
    public void DebugKeyGAddsAHundredGold()
    {
        // Two presses from 0 gold give 200, read on the main menu after a trip to Options and
        // back.
        PlayerRun run = PlayerRun.Start(ToMain + "key G\nkey G\nclick Options\nclick Back\nwait 1\nshow\n", Saved(p => { }));
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("Gold: 200", run.Show(1));
    }

    [Fact]
    public void SoundsPlayOnFreeTracksAndMusicFollowsTheMenus()
    {
        string dir = Saved(p => p.mMaxLevel = 2);
        PlayerRun run = PlayerRun.Start(ToMap + "click Dot1\nclick Dot2\nclick Dot1\nclick Dot2\nclick Dot1\nclick Dot2\nclick Dot1\nclick Dot2\nclick Dot1\nwait 1\nclick Dot2\nclick Bakery\nwait 2\nclick Map\nwait 1\nclick Bakery\nwait 0.5\nclick Map\nwait 1\n", dir);
        Assert.DoesNotContain("Exception", run.Output);
        // The difference counts only the select sounds of the nine clicks before "wait 1", and
        // just 8 of those 9 play.
        Assert.Equal(8, Count(run.After("click Dot1"), "Sound: SndSelect") - Count(run.After("wait 1"), "Sound: SndSelect"));
        // After the wait the select sound plays again, and the bakery music starts only during its
        // 2 s wait.
        Assert.Contains("> wait 1\n> click Dot2\nSound: SndSelect\n> click Bakery\nSound: ButtonClick\n> wait 2\nSound: BakeryMusic", run.Output);
        // After finds the first "click Map", where the menu music follows the click sound straight
        // away.
        Assert.StartsWith("> click Map\nSound: ButtonClick\nSound: MenuMusic", run.After("click Map"));
        // Back before the bakery's music has faded in: the menu music comes back all the same.
        Assert.StartsWith("> wait 0.5\nSound: BakeryMusic\n> click Map\nSound: ButtonClick\nSound: MenuMusic", run.After("wait 0.5"));
    }

    [Fact]
    public void FirstStartTakesTheSystemsLanguageAndLaterStartsTheSavedOne()
    {
        // Both variables are saved here and restored in finally, since they stay set for the rest
        // of the test process.
        string lang = Environment.GetEnvironmentVariable("LANG"), all = Environment.GetEnvironmentVariable("LC_ALL");
        Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
        Environment.SetEnvironmentVariable("LC_ALL", "fr_FR.UTF-8");
        try
        {
            // No dataDir gives an empty directory, so this is a first start and takes the French
            // system language.
            PlayerRun first = PlayerRun.Start("wait 5\nclick Start\nwait 1\nshow\n");
            Assert.Contains("Player1Name: [Nouveau joueur]", first.Show(1));
            // A saved language 0 overrides the French system language.
            PlayerRun saved = PlayerRun.Start(ToMain + "click OnProfiles\nshow\n", Saved(p => { }, s => s.mLanguageId = 0));
            Assert.Contains("Player2Name: [New Player]", saved.Show(1));
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", lang);
            Environment.SetEnvironmentVariable("LC_ALL", all);
        }
    }

    [Fact]
    public void StoreAndBakeryOfferNothingBeforeAnItemIsUnlocked()
    {
        // With Saved's defaults no item is unlocked, so the store has no BuyItems and the bakery
        // no Buy; both clicks only log errors.
        PlayerRun run = PlayerRun.Start(ToMap + "click Store\nwait 1\nclick BuyItems\nclick Map\nwait 1\nclick Bakery\nwait 1\nclick Buy\nshow\n", Saved(p => { }));
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("> click BuyItems\nError: no control BuyItems", run.Output);
        // The trailing newline keeps this check from matching the "no control BuyItems" line.
        Assert.Contains("> click Buy\nError: no control Buy\n", run.Output);
        Assert.Contains("Menus: MenuBakery", run.Show(1));
    }

    [Fact]
    public void TheMapKeepsTheDotChosenBeforeTheWheelOnlyUntilItOpensAgain()
    {
        // Level 2 done and one spin; Dot1 selects level 1 before the wheel opens.
        string dir = Saved(p => { p.mMaxLevel = 2; p.mNumSpins = 1; });
        PlayerRun run = PlayerRun.Start(ToMap + "click Dot1\nclick SpinWheel\nclick Spin\nwait 8\nshow\nclick Back\nwait 2\nclick Play\nwait 2\nshow\n", dir);
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("Menus: MenuMap", run.Show(1));
        Assert.Contains("TxtLevelName: Level 1", run.Show(1));
        // Closing the wheel keeps Level 1, but after Back and Play the map opens again on Level 3,
        // one past mMaxLevel 2.
        Assert.Contains("TxtLevelName: Level 3", run.Show(2));
    }

    [Fact]
    public void AStoryAfterALevelLeavesOnlyTheMapBehindIt()
    {
        // Two stars on entry 5 and an untold mTalkDialog[1] make the level end bring the First
        // Stars story.
        string dir = Saved(p => { p.mOwnedUuids.Remove(1); p.mOwnedUuids.Add(9); p.mStars[5] = 2; p.mTalkDialog[1] = false; });
        PlayerRun run = PlayerRun.Start(ToMap + "click Play\nwait 2\nclick Auto\nwait 40\nclick Ok\nwait 2\nshow\nclick Ok\nwait 2\nshow\nclick Back\nwait 2\nshow\n", dir);
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("Menus: MenuStory\n  TxtHeader: First Stars", run.Show(1));
        Assert.Contains("Menus: MenuMap\n", run.Show(2));
        // Back from the map goes straight to the main menu, so the story left no other menu
        // beneath the map.
        Assert.StartsWith("> click Back\nSound: ButtonClick\n> wait 2\n> show\nMenus: MenuMain\n", run.After("click Back"));
    }
}

/*
 * Plays single levels through scripted PlayerRuns and checks the HUD, board rows, sounds,
 * analytics lines and saved profile that the output reports. Play builds a saved profile with
 * MenuTests.Saved whose mMaxLevel is one below the wanted level. It can also write remote limits
 * to remote.json, then scripts Start, Play and Play so that the map opens that level, and each
 * test appends its own taps, clicks and waits. Row pulls one board row out of a show so regexes
 * can match cells by position, and Saved reloads profile slot 0 after the run.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Clicks through the level 1 tutorial pages; only the level 1 tests prepend it, and level 2
    /// scripts its own page clicks.
    /// </summary>
    const string Tutorial1 = "wait 2\nclick TutorialPage1\nclick TutorialPage3\n";

    /// <summary>Plays from the title: Start, Play, and Play on the map, which selects level (1-based) of a saved profile
    /// (Ann, stories seen, the mode given), then runs script.</summary>
    static PlayerRun Play(int level, Profile.MODES mode, string script, Action<Profile> setup = null, string remote = null)
    {
        string dir = MenuTests.Saved(p =>
        {
            // The level argument is 1-based but mMaxLevel counts from 0, so Play(10) stores 9; the
            // analytics lines follow the same numbering and report Play(10) as level id=9 and
            // Play(3) as id=2.
            p.mMaxLevel = level - 1;
            p.mMode = mode;
            if (setup != null) setup(p);
        });
        string remoteFile = remote == null ? null : Path.Combine(dir, "remote.json");
        if (remote != null) File.WriteAllText(remoteFile, remote);
        return PlayerRun.Start("wait 10\nclick Start\nwait 1\nclick Play\nwait 2\nclick Play\n" + script, dir, remoteFile);
    }

    static Profile Saved(PlayerRun run)
    {
        return MenuTests.LoadProfile(run.DataDir, 0);
    }

    /// <summary>Board row r of a show.</summary>
    static string Row(string show, int r)
    {
        string[] lines = show.Split('\n');
        // The line after "Board:" is row 0, so with Board: at index 10, row 3 is lines[14]; the
        // appended space lets patterns that end in a space match the last cell too.
        return lines[Array.IndexOf(lines, "Board:") + 1 + r] + " ";
    }

    [Fact]
    public void PlayStartsTheSelectedLevelWithItsHudAndBoard()
    {
        PlayerRun run = Play(10, Profile.MODES.M_TIMED, "wait 1\nshow\nwait 4\nshow\n", p => p.mOwnedUuids.Add(13));
        Assert.DoesNotContain("Exception", run.Output);
        string show = run.Show(1);
        Assert.Contains("Menus: MenuHUD\n", show);
        Assert.Contains("TxtName: Ann\n", show);
        Assert.Contains("TxtLevel: Level 10\n", show);
        // Level 10 in timed mode shows 05:00 one second in. Four seconds later the clock must read
        // 04:5x.
        Assert.Contains("TxtMode: Time Left\n  TxtModeValue: 05:00\n", show);
        Assert.Contains("TxtGoldTiles: 4\n  TxtRocks: 4\n  TxtGoldSkulls: 2\n", show);
        Assert.Contains("SingleVersion: 1\n  KeyVersion: 1\n  Txt", show);
        Assert.Matches(@"^ +2p +3 +60 +4 +5 +5 +60p ", Row(show, 0));
        Assert.Matches(@"^ +5 +5r .* 0r ", Row(show, 3));
        Assert.Matches(@"^ +1w .* 1w ", Row(show, 4));
        Assert.Matches(@" 4g +5g +2g ", Row(show, 8));
        Assert.Matches(@"^ +\. +\.", Row(show, 9));
        // From the second click Play up to the first show, only SndReady has played; SndStart
        // follows during wait 4, as the last output before the second show.
        string ready = run.After("click Play", 2);
        ready = ready.Substring(0, ready.IndexOf("> show"));
        Assert.Contains("Sound: SndReady\n", ready);
        Assert.DoesNotContain("SndStart", ready);
        Assert.Contains("Sound: SndStart\n> show", run.Output);
        Assert.Contains("TxtModeValue: 04:5", run.Show(2));
    }

    [Fact]
    public void SwapsThatLineUpThreePopScoreAndCountAMove()
    {
        PlayerRun run = Play(3, Profile.MODES.M_MOVES, "wait 7\nshow\ntap 4 0\ntap 4 1\nwait 1\nshow\ntap 1 3\ntap 1 4\nwait 1\nshow\ntap 6 7\ntap 7 7\nwait 1\nshow\n");
        Assert.DoesNotContain("Exception", run.Output);
        // Level 3 in moves mode starts with 30 moves, and each counted swap takes one: 30, then
        // 29, then 28, while the score goes to 3 and then 9.
        Assert.Contains("TxtModeValue: 30\n", run.Show(1));
        Assert.Contains("  TxtScoreValue: 3\n  TxtName: Ann\n", run.Show(2));
        Assert.Contains("TxtModeValue: 29\n  Level1Text: 21\n", run.Show(2));
        Assert.Contains("TxtSymbols: 27\n", run.Show(2));
        Assert.Matches(@"^ +2p +3 +2 +0p +4 +5 +0 +5 +\. ", Row(run.Show(2), 0));
        Assert.Contains("TxtScoreValue: 9\n", run.Show(3));
        Assert.Contains("TxtModeValue: 28\n", run.Show(3));
        string before = run.Show(3), after = run.Show(4);
        // The swap at 6 7 and 7 7 must leave everything from Menus on unchanged, so this third
        // swap neither alters the board nor uses a move.
        Assert.StartsWith(before.Substring(before.IndexOf("Menus")), after.Substring(after.IndexOf("Menus")));
    }

    [Fact]
    public void ARunOfFourLeavesABombThatADoubleTapPops()
    {
        PlayerRun run = Play(1, Profile.MODES.M_RELAXED, Tutorial1 + "wait 4\ntap 1 3\ntap 2 3\nwait 2\nshow\ntap 1 5\ntap 1 5\nwait 2\nshow\n");
        Assert.DoesNotContain("Exception", run.Output);
        Assert.DoesNotContain("Error", run.Output);
        // The first swap scores 20 and leaves 63 as the second cell of row 5; tapping 1 5 twice
        // raises the score to 66 and removes every 63 from the show.
        Assert.Contains("TxtScoreValue: 20\n", run.Show(1));
        Assert.Matches(@"^ +2 +63 +0 +2 +4 +1 +0 ", Row(run.Show(1), 5));
        Assert.Contains("TxtScoreValue: 66\n", run.Show(2));
        Assert.DoesNotContain(" 63 ", run.Show(2));
    }

    [Fact]
    public void ASwappedBombPopsItselfWithItsPattern()
    {
        PlayerRun run = Play(1, Profile.MODES.M_RELAXED, Tutorial1 + "wait 4\ntap 1 3\ntap 2 3\nwait 2\ntap 1 5\ntap 2 5\nwait 2\nshow\n");
        Assert.DoesNotContain("Exception", run.Output);
        // Swapping the 63 at 1 5 with its neighbour at 2 5, instead of double-tapping it, also
        // removes it.
        Assert.DoesNotContain(" 63 ", run.Show(1));
    }

    [Fact]
    public void ClearingTheGoldTilesWinsAndRelaxedModeHasNoLimit()
    {
        PlayerRun run = Play(2, Profile.MODES.M_RELAXED, "wait 1\nclick TutorialPage2\nclick TutorialPage4\nclick TutorialPage5\nwait 200\nshow\nclick Auto\nwait 30\nshow\n");
        Assert.DoesNotContain("Exception", run.Output);
        Assert.DoesNotContain("Error", run.Output);
        Assert.Contains("Menus: MenuHUD\n", run.Show(1));
        // After 200 seconds the HUD still shows Relaxed and all 8 gold tiles remain, with no
        // results or fail menu.
        Assert.Contains("TxtModeValue: Relaxed\n", run.Show(1));
        Assert.Contains("TxtGoldTiles: 8\n", run.Show(1));
        string results = run.Show(2);
        Assert.Contains("Menus: MenuResults, MenuHUD\n", results);
        Assert.Contains("TxtCompleted: Completed in Relaxed Mode\n", results);
        Assert.Matches(@"^ +- +- +- +- +- +- +- +- +\. ", Row(results, 0));
        // Once the level is won, no digit may remain anywhere from Board: down, and row 0 holds
        // only - cells before the trailing dot.
        Assert.DoesNotMatch(@"\d", results.Substring(results.IndexOf("Board:")));
    }

    [Fact]
    public void FullMetersGivePowerUpsThatPopAFittingTileAndEmpty()
    {
        // Level 8 has webs; all four power-ups owned; the Single meter is just short of full.
        PlayerRun run = Play(8, Profile.MODES.M_RELAXED, "wait 5\nclick Single\ntap 6 2\ntap 6 3\nwait 2\nclick Single\ntap 0 7\nwait 1\nshow\n"
            + "click Single\nclick Web\ntap 1 3 right\ntap 1 3\nclick Web\ntap 3 3\nwait 1\nshow\nclick Web\nclick Bolt\nwait 1\nshow\nclick Bolt\n", p =>
            {
                p.mOwnedUuids.AddRange(new[] { 12, 13, 14 });
                p.mPixieDustValue = new float[] { 0, 1, 1, 0.95f, 1, 0, 0, 0, 0, 0 };
            });
        Assert.DoesNotContain("Exception", run.Output);
        // Single is absent before the swap at 6 2 and 6 3, and absent again once tap 0 7 has been
        // made.
        Assert.Contains("> click Single\nError: no control Single\n> tap 6 2", run.Output);
        Assert.Contains("TxtScoreValue: 18\n", run.Show(1));
        Assert.Matches(@"^ +0 +1gw +5 +5gw ", Row(run.Show(1), 3));
        Assert.Contains("> click Single\nError: no control Single\n> click Web", run.Output);
        string web = run.Show(2);
        // The Web used on 3 3 removes the w from the fourth cell of row 3, compared with the first
        // show.
        Assert.Matches(@"^ +0 +1gw +5 +5g +2 +4gw ", Row(web, 3));
        Assert.Contains("TxtScoreValue: 33\n", web);
        // Bolt acts at once, playing six SndPop sounds with no tap, and the score rises from 33 to
        // 39; a second Bolt click then fails.
        Assert.Contains("> click Web\nError: no control Web\n> click Bolt\n" + string.Concat(Enumerable.Repeat("Sound: SndPop\n", 6)) + "> wait", run.Output);
        Assert.Contains("TxtScoreValue: 39\n", run.Show(3));
        Assert.EndsWith("> click Bolt\nError: no control Bolt\nQuit\n", run.Output);
    }

    [Fact]
    public void HintsShakeAPossibleMoveAndAutoPlaysUntilPressedAgain()
    {
        PlayerRun run = Play(3, Profile.MODES.M_MOVES, "wait 40\nwait 7\nclick Auto\nwait 2\nclick Auto\nwait 2\nshow\n");
        Assert.DoesNotContain("Exception", run.Output);
        // The 4-1 hint line must not appear during wait 40; it comes only at the start of wait 7,
        // as the pair 4-0 and 4-1, the same swap that SwapsThatLineUpThree makes first.
        Assert.DoesNotContain("4-1\n", run.After("wait 40").Substring(0, run.After("wait 40").IndexOf("> wait 7")));
        Assert.StartsWith("> wait 7\n4-0\n4-1\n> click Auto", run.After("wait 7"));
        string auto = run.After("click Auto");
        // After() starts with the command itself, so searching from index 5 skips that first ">
        // click Auto" and finds the second; auto-play prints sym 0: lines only between the two.
        Assert.Contains("sym 0: ", auto.Substring(0, auto.IndexOf("> click Auto", 5)));
        Assert.DoesNotContain("sym 0: ", run.After("click Auto", 2));
        // Auto-play must have used between 2 and 20 of the 30 moves, leaving from 28 down to 10.
        Assert.Matches(@"TxtModeValue: (2[0-8]|1\d)\n", run.Show(1));
    }

    [Fact]
    public void PauseStopsTimeAndItsMenuResumesRestartsAndExits()
    {
        PlayerRun run = Play(3, Profile.MODES.M_TIMED, "wait 5\nfocus off\nwait 3\nshow\nkey Space\nwait 3\nshow\n"
            + "click Pause\nshow\nclick Resume\nwait 1\nclick Pause\nclick Options\nshow\nclick Back\nwait 1\ntap 4 0\ntap 4 1\nwait 1\nshow\n"
            + "click Pause\nclick Restart\nwait 2\nshow\nclick Pause\nclick Exit\nshow\nclick Cancel\nshow\nclick Exit\nclick Confirm\nwait 2\nshow\n");
        Assert.DoesNotContain("Exception", run.Output);
        Assert.DoesNotContain("Error", run.Output);
        Assert.Contains("TxtPaused: Paused\n", run.Show(1));
        // Losing focus shows Paused; after Space, the next three seconds take the clock from 02:28
        // to 02:25.
        Assert.Contains("TxtModeValue: 02:28\n", run.Show(1));
        Assert.DoesNotContain("Paused", run.Show(2));
        Assert.Contains("TxtModeValue: 02:25\n", run.Show(2));
        Assert.Contains("Menus: MenuPause, MenuHUD\n", run.Show(3));
        Assert.Contains("Menus: MenuOptions, MenuHUD\n", run.Show(4));
        Assert.Contains("TxtScoreValue: 3\n", run.Show(5));
        Assert.Contains("Menus: MenuHUD\n", run.Show(6));
        // Restart resets the score to 0 after the swap had made it 3, and logs Level Started again
        // for id 2.
        Assert.Contains("TxtScoreValue: 0\n", run.Show(6));
        Assert.Contains("Analytics: Level Started level id=2", run.After("click Restart"));
        // Cancel on the quit dialog returns to the HUD alone; Exit then Confirm logs Level Quit
        // and lands on the main menu.
        Assert.Contains("Menus: MenuDialog, MenuHUD\n  TxtTitle: Quit\n", run.Show(7));
        Assert.StartsWith("> show\nMenus: MenuHUD\n", run.Show(8));
        Assert.Contains("Analytics: Level Quit level id=2\n", run.Output);
        Assert.Contains("Menus: MenuMain\n", run.Show(9));

        // A second Resume, after the menu has already closed, must not leave any menu open.
        PlayerRun twice = Play(3, Profile.MODES.M_TIMED, "wait 5\nclick Pause\nclick Resume\nclick Resume\nwait 1\nshow\n");
        Assert.StartsWith("> show\nMenus: MenuHUD\n", twice.Show(1));
    }

    [Fact]
    public void ResultsShowTheScoreAndOkSavesItAndOpensTheNextLevel()
    {
        PlayerRun run = Play(1, Profile.MODES.M_TIMED, Tutorial1 + "wait 4\nclick Auto\nwait 30\nshow\nclick Ok\nwait 2\nshow\n");
        Assert.DoesNotContain("Exception", run.Output);
        Assert.DoesNotContain("Error", run.Output);
        string results = run.Show(1);
        Assert.Contains("Menus: MenuResults, MenuHUD\n", results);
        Assert.Contains("TxtHighScore: New High Score!\n", results);
        Assert.Contains("TxtResultsHeader: Level 1\n", results);
        Assert.Matches(@"TxtCompleted: Completed in 00:\d\d\n", results);
        int score = int.Parse(Regex.Match(results, @"TxtLevelScore: ([\d,]+)").Groups[1].Value.Replace(",", ""));
        // The results score, with its thousands commas removed, must equal the score= value in the
        // output and the saved high score.
        Assert.Contains("score=" + score + "\n", run.Output);
        Assert.Contains("Menus: MenuMap\n", run.Show(2));
        Assert.Contains("Stars: 3/300\n", run.Show(2));
        Assert.Contains("TxtLevelName: Level 2\n", run.Show(2));
        Profile saved = Saved(run);
        // Completing level 1 stores mMaxLevel 1 and writes the stars, high score and time under
        // index 0, while the map moves on to Level 2.
        Assert.Equal(1, saved.mMaxLevel);
        Assert.Equal(3, saved.GetStars(0));
        Assert.Equal(score, saved.GetHighScore(0));
        Assert.Equal(score, saved.mScore);
        Assert.InRange(saved.GetTime(0), 1.0f, 40.0f);
    }

    [Fact]
    public void FailShowsWhenTheMovesRunOutAndOkGoesToTheMainMenu()
    {
        PlayerRun run = Play(10, Profile.MODES.M_MOVES, "wait 4\nclick Auto\nwait 100\nshow\nclick Ok\nwait 2\nshow\n");
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("Menus: MenuFail, MenuHUD\n", run.Show(1));
        Assert.Contains("Analytics: Level Failed level id=9\n", run.Output);
        Assert.Contains("Menus: MenuMain\n", run.Show(2));

        // The pops of the last move's cascade still count: here they clear the last gold tile.
        PlayerRun last = Play(2, Profile.MODES.M_MOVES, "wait 1\nclick TutorialPage2\nclick TutorialPage4\nclick TutorialPage5\nwait 4\nclick Auto\nwait 40\nshow\n", null, "{\"Level1MoveReq\": 25}");
        Assert.Contains("Menus: MenuResults, MenuHUD\n", last.Show(1));
        Assert.Contains("TxtCompleted: Completed in 25 Moves\n", last.Show(1));
    }

    [Theory]
    [InlineData(Profile.MODES.M_TIMED, "wait 15\n")]
    [InlineData(Profile.MODES.M_MOVES, "wait 7\ntap 4 0\ntap 4 1\nwait 1\ntap 1 3\ntap 1 4\nwait 3\n")]
    public void ARemoteLimitEndsTheLevelWhenReached(Profile.MODES mode, string play)
    {
        // Play(3) is level id 2, so the Level2 keys apply. Waiting 15 seconds passes the 10-second
        // limit, and the moves script makes exactly the two swaps the limit allows.
        PlayerRun run = Play(3, mode, play + "show\n", null, "{\"Level2TimeReq\": 10, \"Level2MoveReq\": 2}");
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("Menus: MenuFail, MenuHUD\n", run.Show(1));
    }

    [Theory]
    [InlineData(100, 0, -1, "MenuGameWinner", "MenuMap")]
    [InlineData(3, 0, 1, "MenuItemNotification", "MenuStory")]
    [InlineData(1, 8, -1, "MenuRankUp", "MenuMap")]
    [InlineData(33, 10, 5, "MenuRankUp", "MenuStory")]
    [InlineData(1, 0, 1, "MenuStory", "MenuMap")]
    public void OkOnTheResultsShowsWhatComesNextInOrder(int level, int stars, int storyUnseen, string next, string then)
    {
        // Only level 1 needs the tutorial clicks. mStars[50] and, unless storyUnseen is -1, one
        // unseen mTalkDialog entry shape what follows Ok. The rows fix the order: a rank-up comes
        // before a story, an item notification before a story, and a story before the map.
        PlayerRun run = Play(level, Profile.MODES.M_TIMED, (level == 1 ? Tutorial1 : "") + "wait 4\nclick Auto\nwait 180\nclick Ok\nwait 2\nshow\nclick Ok\nwait 2\nshow\n", p =>
        {
            p.mStars[50] = stars;
            if (storyUnseen >= 0) p.mTalkDialog[storyUnseen] = false;
        });
        Assert.DoesNotContain("Exception", run.Output);
        // The first show lists the next menu together with MenuHUD, which is stripped; the second
        // show comes after one more Ok.
        Assert.StartsWith("> show\nMenus: " + next + "\n", run.Show(1).Replace(", MenuHUD", ""));
        Assert.StartsWith("> show\nMenus: " + then + "\n", run.Show(2));
    }

    [Fact]
    public void ASymbolSharedByTwoRunsLeavesTheOwnedMoneySymbolThatAddsGold()
    {
        PlayerRun run = Play(100, Profile.MODES.M_RELAXED, "wait 7\ntap 4 3\ntap 4 4\nwait 2\nshow\ntap 4 3\ntap 4 3\nwait 2\nshow\n", p =>
        {
            p.mOwnedUuids.Remove(1);
            p.mOwnedUuids.Add(9);
        });
        Assert.DoesNotContain("Exception", run.Output);
        // The swap at 4 3 and 4 4 leaves 71 as the fifth cell of row 3, with gold at 4;
        // double-tapping 4 3 removes it and lifts gold to at least 14.
        Assert.Matches(@"^ +0 +5p +3g +0 +71 +1 ", Row(run.Show(1), 3));
        Assert.Contains("TxtGoldValue: 4\n", run.Show(1));
        Assert.Matches(@"TxtGoldValue: (1[4-9]|[2-9]\d)\n", run.Show(2));
        Assert.DoesNotContain(" 71 ", run.Show(2));
    }

    [Fact]
    public void AVersionTwoPowerUpAlsoPopsTheFourNeighbours()
    {
        PlayerRun run = Play(5, Profile.MODES.M_RELAXED, "wait 5\nshow\nclick Rock\ntap 1 2\nwait 1\nshow\n", p =>
        {
            p.mOwnedUuids.AddRange(new[] { 12, 16 });
            // The T_ROCK meter is set full so the Rock control is available at once; the first
            // show then reports HammerVersion 2.
            p.mPixieDustValue[(int)PowerupCursor.TYPE.T_ROCK] = 1;
        });
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Contains("HammerVersion: 2\n", run.Show(1));
        Assert.Contains("TxtRocks: 8\n", run.Show(1));
        Assert.Matches(@"^ +0 +0r +1 +0 ", Row(run.Show(1), 2));
        // Tapping the rock at 1 2 plays BlockBreak and five SndPop sounds, one for the tapped cell
        // and one for each of its four neighbours, and rocks drop from 8 to 7.
        Assert.Contains("> tap 1 2\nSound: BlockBreak\n" + string.Concat(Enumerable.Repeat("Sound: SndPop\n", 5)) + "> wait", run.Output);
        Assert.Contains("TxtRocks: 7\n", run.Show(2));
    }
}

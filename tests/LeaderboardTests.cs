/*
 * Drives full player runs to check the GameSparks leaderboard flow. Profiles get distinct user
 * ids, and completed levels post times or moves to the matching board in the server file. The
 * leaderboard panel lists the scores of the selected level, and turning GameSparks off in a
 * settings file removes the panel. Each test starts from Title and Ann, which create a profile and
 * reach the map, then reads results through run.Show and the GameSparksServer.json file that
 * Server loads.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class LeaderboardTests
{
    // From the title: a new profile in slot 1, then the main menu, the first story and the map.
    const string Ann = "click Create\nset TxtName Ann\nclick Ok\nclick Back\nwait 1\nclick Start\nwait 2\nclick Play\nwait 2\n"
        + "click MenuStory\nclick Ok\nwait 1\nclick MenuStory\nclick Ok\nwait 1\nclick MenuStory\nclick Ok\nwait 1\n";

    const string Title = "wait 10\nclick Start\nwait 1\n";
    // Level 1 from the map, played by auto-play until the results show.
    const string AutoLevel1 = "click Play\nwait 2\nclick TutorialPage1\nclick TutorialPage3\nwait 5\nclick Auto\nwait 60\n";

    static string Server(PlayerRun run)
    {
        return File.ReadAllText(Path.Combine(run.DataDir, "GameSparksServer.json"));
    }

    [Fact]
    public void EachProfileSignsInWithItsOwnUserId()
    {
        PlayerRun run = PlayerRun.Start(Title + Ann + "click Back\nwait 2\nclick Options\nshow\nclick Back\nwait 1\n"
            + "click OnProfiles\nclick Player2\nclick Create\nset TxtName Bob\nclick Ok\nclick Back\nwait 1\nclick Options\nshow\n");
        // Show(1) is Ann's Options page and Show(2) is Bob's; the capture stops at the first
        // non-word character, so the length check covers the whole id.
        string ann = Regex.Match(run.Show(1), "LblDevice: (\\w+)").Groups[1].Value;
        string bob = Regex.Match(run.Show(2), "LblDevice: (\\w+)").Groups[1].Value;
        Assert.Equal(24, ann.Length);
        Assert.Equal(24, bob.Length);
        Assert.NotEqual(ann, bob);
        // Only Bob's id is looked up in the server file, which confirms that the second profile,
        // not just the first, signs in with its own id.
        Assert.Contains("\"userId\":\"" + bob + "\"", Server(run));
    }

    [Fact]
    public void ACompletedLevelLogsItsTimeOrMovesButNotInRelaxedMode()
    {
        string timed = Server(PlayerRun.Start(Title + Ann + AutoLevel1));
        Assert.Contains("\"LEVEL\":1,\"NAME\":\"Ann\",\"TIME\":", timed);
        Assert.Contains("\"board\":\"LEADERBOARD_TIMES\"", timed);
        Assert.DoesNotContain("LEADERBOARD_MOVES", timed);

        // Clicking Moves before the level switches the mode, so the same auto-play now posts MOVES
        // and nothing to the times board.
        string moves = Server(PlayerRun.Start(Title + Ann + "click Moves\n" + AutoLevel1));
        Assert.Contains("\"LEVEL\":1,\"NAME\":\"Ann\",\"MOVES\":", moves);
        Assert.DoesNotContain("LEADERBOARD_TIMES", moves);

        PlayerRun relaxed = PlayerRun.Start(Title + Ann + "click Relaxed\n" + AutoLevel1 + "show\n");
        Assert.Contains("Completed in Relaxed Mode", relaxed.Output);
        Assert.DoesNotContain("\"entries\":[{", Server(relaxed));
    }

    [Fact]
    public void ThePanelShowsTheBoardsOfTheSelectedLevel()
    {
        // Ann completes level 1 in timed mode; then Bob opens the panel on level 1 and sends the debug sample scores.
        PlayerRun run = PlayerRun.Start(Title + Ann + "click Leaderboards\nwait 1\nshow\nclick Close\nwait 1\n" + AutoLevel1
            + "click Ok\nwait 3\nclick MenuStory\nclick Ok\nwait 1\nclick Back\nwait 2\nclick OnProfiles\nclick Player2\nclick Create\n"
            + "set TxtName Bob\nclick Ok\nclick Back\nwait 1\nclick Play\nwait 2\nclick MenuStory\nclick Ok\nwait 1\n"
            + "click MenuStory\nclick Ok\nwait 1\nclick MenuStory\nclick Ok\nwait 1\nclick Leaderboards\nwait 1\n"
            + "click DebugSendScore\nwait 1\nclick BestMoves\nwait 1\nshow\nclick BestTime\nwait 1\nshow\nclick Close\nwait 1\nshow\n");
        // This show is taken before any score exists, so the panel has a single placeholder row.
        Assert.Contains("Row1Name: No Data Available", run.Show(1));
        Assert.DoesNotContain("Row2Name", run.Show(1));
        string moves = run.Show(2);
        Assert.Contains("TxtHeader: Fewest moves on level 1", moves);
        Assert.Contains("Row1Rank: 1\n  Row1Name: Bob\n  Row1MovesOrTime: 111\n  Row1Score: 111", moves);
        Assert.DoesNotContain("Row2Name", moves);
        string times = run.Show(3);
        Assert.Contains("TxtHeader: Best time on level 1", times);
        Assert.Contains("Row1Rank: 1\n  Row1Name: Ann\n", times);
        // Bob's sample time of 120 seconds is shown as 02:00 and ranks below Ann's auto-played
        // time.
        Assert.Contains("Row2Rank: 2\n  Row2Name: Bob\n  Row2MovesOrTime: 02:00\n  Row2Score: 120", times);
        // Once the panel is closed, its rows leave the show entirely.
        Assert.DoesNotContain("Row1Name", run.Show(4));
    }

    [Fact]
    public void WithoutGameSparksTheMapHasNoLeaderboardsAndNothingIsLogged()
    {
        string settings = Path.GetTempFileName();
        File.WriteAllText(settings, "{ \"UseGameSparks\": false }");
        // The settings file goes in as the third argument; the second is null here, while Play in
        // LevelTests passes a saved profile folder there.
        PlayerRun run = PlayerRun.Start(Title + Ann + "click Leaderboards\n" + AutoLevel1, null, settings);
        // The Leaderboards click fails because the control is absent, yet the script continues and
        // the level still completes.
        Assert.Contains("Error: no control Leaderboards", run.Output);
        Assert.Contains("Level Completed", run.Output);
        Assert.DoesNotContain("\"entries\":[{", Server(run));
    }
}

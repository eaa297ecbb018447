/*
 * Runs one script from a first start with no saves. Confirming a blank name shows ErrBlank, naming
 * the profile Ann makes it Player1, and Start then Play lead through an empty main menu to the
 * story.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void ThePlayerBuildsTheScenesAndTakesCommands()
    {
        // wait 10 leaves more time than ToMain's 5 s, so the first show lands on the title.
        PlayerRun run = PlayerRun.Start(@"wait 10
show
click Start
wait 1
click Create
click Ok
show
set TxtName Ann
click Ok
show
click Back
wait 1
click Start
wait 2
show
click Play
wait 2
show
");
        Assert.DoesNotContain("Exception", run.Output);
        Assert.Equal("> show\nMenus: MenuTitle", run.Show(1).TrimEnd());
        Assert.Contains("Menus: MenuEnterName, MenuProfiles, MenuTitle", run.Show(2));
        // The first Ok, with the name still empty, keeps the name dialog open and shows this
        // error.
        Assert.Contains("ErrBlank: Enter a profile name", run.Show(2));
        Assert.Contains("Menus: MenuProfiles, MenuTitle", run.Show(3));
        Assert.Contains("Player1Name: Ann - Level 1", run.Show(3));
        string main = run.Show(4);
        Assert.Contains("Menus: MenuMain", main);
        Assert.Contains("Name: Ann", main);
        Assert.Contains("Stars: 0/300", main);
        Assert.Contains("Gold: 0", main);
        Assert.Contains("Level: 1", main);
        // A new profile has told no story, so Play opens MenuStory.
        Assert.Contains("Menus: MenuStory", run.Show(5));
        // The script has no Exit, yet Quit is printed last once input runs out.
        Assert.EndsWith("Quit\n", run.Output);
    }
}

using System.Text;
using Xunit;

/// <summary>The shipped data: every level of Levels.json starts from the map and builds its board.</summary>
public class DataTests
{
    [Fact]
    public void EveryLevelStartsFromTheMapAndBuildsItsBoard()
    {
        StringBuilder script = new StringBuilder(MenuTests.ToMap);
        for (int level = 1; level <= 10; level++)
        {
            script.Append("click Dot" + level + "\nclick Play\nwait 2\nshow\nclick Exit\nclick Confirm\nwait 2\nclick Play\nwait 2\n");
        }
        PlayerRun run = PlayerRun.Start(script.ToString(), MenuTests.Saved(p => { p.mMaxLevel = 10; p.mMode = Profile.MODES.M_RELAXED; }));
        Assert.DoesNotContain("Exception", run.Output);
        for (int level = 1; level <= 10; level++)
        {
            string show = run.Show(level);
            Assert.Contains("Menus: MenuHUD", show);
            Assert.Contains("TxtLevel: Level " + level + "\n", show);
            Assert.Contains("Board:", show);
        }
        Assert.Contains("g ", run.Show(4));
        Assert.Contains("r ", run.Show(5));
        Assert.Contains(" 60", run.Show(7));
        Assert.Contains("w ", run.Show(8));
    }
}

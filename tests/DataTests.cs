/*
 * Loads the shipped store data and level set and checks both. Every buyable item from the
 * BuyableData resource must have a translated name and description in seven languages. Each of ten
 * levels is then opened from the map through one scripted PlayerRun, whose shows must contain the
 * HUD, the level caption and a board.
 */
using System.Collections.Generic;
using System.Text;
using I2.Loc;
using Xunit;

/// <summary>The shipped data: the store's items with their texts in every language, and every level of Levels.json.</summary>
public class DataTests
{
    [Fact]
    public void EveryBuyableItemLoadsWithItsNameAndDescriptionInEveryLanguage()
    {
        BuyableInfoList list = BuyableInfoList.CreateFromResource("Databases/BuyableData");
        HashSet<int> uuids = new HashSet<int>();
        for (int i = 0; i < list.GetNumItems(); i++) uuids.Add(list.GetItem(i).mUuid);
        // Uuids 1 to 18 must each appear at least once; extra uuids are allowed, and duplicates
        // collapse in the set.
        for (int uuid = 1; uuid <= 18; uuid++) Assert.Contains(uuid, uuids);
        Assert.Contains(list.mItems, b => (BuyableInfo.PAGE_TYPE)b.mType == BuyableInfo.PAGE_TYPE.DESERT);
        // CurrentLanguage is global, so the finally block resets it to English even when an
        // assertion fails midway.
        try
        {
            foreach (string language in new[] { "English", "French", "Italian", "German", "Spanish", "Portuguese", "Dutch" })
            {
                LocalizationManager.CurrentLanguage = language;
                foreach (BuyableInfo b in list.mItems)
                {
                    Assert.True(b.mPrice > 0 || b.mMinLevel == 0, "uuid " + b.mUuid);
                    // The test takes inequality with the key as proof that the term has a
                    // translation in the current language.
                    Assert.NotEqual(b.mNameKey, LocalizationManager.GetTermTranslation(b.mNameKey));
                    Assert.NotEqual(b.mDescriptionKey, LocalizationManager.GetTermTranslation(b.mDescriptionKey));
                }
            }
        }
        finally
        {
            LocalizationManager.CurrentLanguage = "English";
        }
    }

    [Fact]
    public void EveryLevelStartsFromTheMapAndBuildsItsBoard()
    {
        StringBuilder script = new StringBuilder(MenuTests.ToMap);
        for (int level = 1; level <= 10; level++)
        {
            // Exit and Confirm leave the level, and the following Play leads back to the map so
            // the next Dot can be clicked; the show in each pass is the one run.Show(level) reads.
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

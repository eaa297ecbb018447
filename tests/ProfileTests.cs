/*
 * Round-trips a Profile through Save and Load in slot 2 of a temporary GAME_DATA_DIR, after
 * changing it through IncGold, SetStar and Purchase. The assembly attribute below turns off
 * xUnit's parallel test runs for the whole test assembly. Tests that set process-wide environment
 * variables therefore never overlap.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ProfileTests
{
    [Fact]
    public void ProfilesAreSavedAndLoaded()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        try
        {
            Profile saved = new Profile();
            saved.mProfName = "Ann";
            saved.mInUse = true;
            saved.IncGold(250);
            saved.SetStar(3, 2);
            // Buying uuid 12 for 50 takes 250 down to 200 and appends 12 after the 1 and 11 a new
            // profile owns.
            saved.Purchase(12, 50);
            saved.mMode = Profile.MODES.M_MOVES;
            saved.Save(2);

            Profile loaded = new Profile();
            loaded.Load(2);
            Assert.Equal("Ann", loaded.mProfName);
            Assert.True(loaded.mInUse);
            Assert.Equal(200, loaded.mGold);
            Assert.Equal(2, loaded.GetStars(3));
            Assert.Equal(Profile.MODES.M_MOVES, loaded.mMode);
            Assert.Equal(new[] { 1, 11, 12 }, loaded.mOwnedUuids.ToArray());
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
            // Deletes the directory with all saved files, if it exists.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }
    }
}

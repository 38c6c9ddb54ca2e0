/*
 * Checks the saved setting helpers directly, without a scene: credit bounds, steering mode
 * clamping, how often rate-us shows, the game level round trip and how GetLevel moves a level. The
 * constructor resets the game before each test, so every test starts with nothing saved.
 */
using Xunit;

public class SavedSettingsTests
{
    public SavedSettingsTests() { Fresh.Start(); }

    [Fact]
    public void CreditsStartFromTheStartingCreditsAndNeverGoBelowZero()
    {
        // With nothing saved, credits read as GameSettings.startingCredits.
        Assert.Equal(GameSettings.startingCredits, PlayerPrefsObject.credits());
        // Saving -50 is clamped to 0.
        PlayerPrefsObject.credits(-50);
        Assert.Equal(0, PlayerPrefsObject.credits());
        PlayerPrefsObject.credits(1200);
        Assert.Equal(1200, PlayerPrefsObject.credits());
    }

    [Fact]
    public void SteeringModeIsClampedToItsTwoModes()
    {
        // Out-of-range values clamp to the two modes: 5 becomes 1 and -2 becomes 0.
        Assert.Equal(1, (int)PlayerPrefsObject.steeringMode((VehicleETCInput.SteeringMode)5));
        Assert.Equal(0, (int)PlayerPrefsObject.steeringMode((VehicleETCInput.SteeringMode)(-2)));
    }

    [Fact]
    public void RateUsShowsOnEveryFifthCallUntilItIsDone()
    {
        var shown = new System.Collections.Generic.List<int>();
        // With a period of 5, only calls 5 and 10 return true.
        for (int i = 1; i <= 10; i++)
            if (PlayerPrefsObject.showRateUs(5)) shown.Add(i);
        Assert.Equal(new[] { 5, 10 }, shown);

        // Once rate-us is marked done, no later call shows it.
        PlayerPrefsObject.rateUsDone(true);
        for (int i = 0; i < 10; i++)
            Assert.False(PlayerPrefsObject.showRateUs(5));
        Assert.True(PlayerPrefsObject.rateUsDone());
    }

    [Fact]
    public void GameLevelRoundTripsThroughPlayerPrefs()
    {
        PlayerPrefsHelper.SetObject("level", new GameSettings.GameLevel { level = "7", won = true });
        var read = PlayerPrefsHelper.GetObject("level", new GameSettings.GameLevel());
        Assert.Equal("7", read.level);
        Assert.True(read.won);
    }

    [Fact]
    public void LevelRisesAfterAWinAndFallsAfterALossWithinZeroAndOne()
    {
        float Level(GameSettings.GameLevel gameLevel)
        {
            // Every argument except the level is fixed, and each result must keep level in 0 to 1
            // and tf in 1 to 2.5.
            GameSettings.GetLevel(gameLevel, 20, 3, 1, 2.5f, 0.5f, 1, out float level, out float tf, out float fcs);
            Assert.InRange(level, 0, 1);
            Assert.InRange(tf, 1, 2.5f);
            return level;
        }

        float up = Level(new GameSettings.GameLevel { level = "0.50", won = true });
        float down = Level(new GameSettings.GameLevel { level = "0.50", won = false });
        Assert.True(up > 0.5f, "a win raises the level");
        Assert.True(down < 0.5f, "a loss lowers the level");
        // A loss at 0 stays at 0 and a win at 1 stays at 1, so both ends are clamped.
        Assert.Equal(0, Level(new GameSettings.GameLevel { level = "0.00", won = false }));
        Assert.Equal(1, Level(new GameSettings.GameLevel { level = "1.00", won = true }));
    }
}

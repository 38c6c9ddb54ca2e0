/*
 * Runs the garage and the menu against a fixed clock to check buying and selecting cars, gift cars
 * from videos and shares, and the daily video reward. The constructor resets the game and pins
 * AppManager.clock to T, and Dispose restores the real clock, so time limits depend only on what
 * each test sets with SetClock. Garage opens the garage scene with a chosen credit balance, then
 * runs prepare to add more saved values.
 */
using System;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GarageTests : IDisposable
{
    /// <summary>
    /// Gift and reward intervals are all measured from this fixed moment.
    /// </summary>
    static readonly DateTime T = new DateTime(2024, 5, 1, 12, 0, 0);

    public GarageTests() { Fresh.Start(); SetClock(T); }
    public void Dispose() { AppManager.clock = () => DateTime.Now; AppManager.RefreshNow(); }

    /// <summary>
    /// Replaces the clock with one that always returns t and calls RefreshNow, as Dispose does for
    /// the real clock.
    /// </summary>
    static void SetClock(DateTime t) { AppManager.clock = () => t; AppManager.RefreshNow(); }

    static HostConsole Garage(int credits, Action prepare = null)
    {
        return HostConsole.Open("GarageScene", () => { PlayerPrefsObject.credits(credits); if (prepare != null) prepare(); });
    }

    static bool Unlocked(string car) { return GameSettings.GetCarSetting(car).unlocked; }

    [Fact]
    public void ACarBoughtAndSelectedInTheGarageIsTheMenusCar()
    {
        var h = HostConsole.Open("MenuScene", () => PlayerPrefsObject.credits(20000));
        h.Execute("click GarageButton");
        Assert.Contains("+ button UnlockButton", h.Execute("click Sedan"));
        // Unlocking the Sedan from 20,000 leaves 5,000, so it costs 15,000.
        Assert.Contains("+ text CreditsText: 5,000", h.Execute("click UnlockButton"));
        Assert.True(UnityEngine.Object.FindObjectOfType<Garage>().creditsSound.isPlaying);
        h.Execute("click SelectButton");
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        // Selecting returns to the menu, which shows the Sedan and saves it as the selected civil
        // car.
        Assert.Equal("Sedan", UnityEngine.Object.FindObjectOfType<Car>().name);
        Assert.Equal("Sedan", PlayerPrefsObject.selectedCivilCar());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PlayWithoutAPoliceCarPicksOneInTheGarageThenStartsPoliceMode()
    {
        var h = HostConsole.Open("MenuScene");
        h.Execute("click PlayPoliceButton");
        // Police play is blocked without a police car. Watching the gift video and waiting one
        // second grants PoliceSedan, and then Play starts police mode.
        Assert.Contains("not interactable", h.Execute("click PlayButton"));
        h.Execute("click GiftVideoButton");
        h.Execute("wait 1");
        h.Execute("click PlayButton");
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal(AppConst.GameMode.Police, GameScene.gameMode);
        Assert.Equal("PoliceSedan", PlayerPrefsObject.selectedPoliceCar());
    }

    [Fact]
    public void NoUnlockWithoutTheCredits()
    {
        // 14,999 is one credit short of the Sedan's 15,000 price.
        var h = Garage(14999);
        h.Execute("click Sedan");
        Assert.Contains("not active", h.Execute("click UnlockButton"));
        // Calling Unlock directly, past the hidden button, still neither unlocks the car nor
        // charges for it.
        UnityEngine.Object.FindObjectOfType<Garage>().Unlock();
        Assert.False(Unlocked("Sedan"));
        Assert.Equal(14999, PlayerPrefsObject.credits());
    }

    [Fact]
    public void VideoGiftsStopAtTheLimitUntilACarIsBought()
    {
        // Two video gifts are already taken and a share gift was taken just now, so this third
        // video gift reaches the limit and disables the gift button.
        var h = Garage(2000, () => { PlayerPrefsObject.rewardedVideoGiftCarCnt(2); PlayerPrefsObject.lastShareGift(T); });
        Assert.Contains("+ body Sedan", h.Execute("click GiftButton"));
        h.Execute("click GiftVideoButton");
        h.Execute("wait 1");
        Assert.True(Unlocked("Sedan"));
        Assert.Equal(3, PlayerPrefsObject.rewardedVideoGiftCarCnt());
        Assert.Contains("not interactable", h.Execute("click GiftButton"));

        // Buying a car with credits resets the video gift count to 0 and brings the video option
        // back.
        PlayerPrefsObject.credits(20000);
        h.Execute("click PoliceSedan");
        h.Execute("click UnlockButton");
        Assert.Equal(0, PlayerPrefsObject.rewardedVideoGiftCarCnt());
        Assert.Contains("+ button GiftVideoButton", h.Execute("click GiftButton"));
    }

    [Fact]
    public void AShareGiftOpensOnlyFourHoursAfterTheLastOne()
    {
        // At 3.9 hours after the last share the share button stays hidden. At 4.1 hours a share
        // unlocks the car, saves T as the new share time and resets the video gift count.
        var h = Garage(2000, () => PlayerPrefsObject.lastShareGift(T.AddHours(-3.9)));
        h.Execute("click Pickup");
        Assert.Contains("not active", h.Execute("click GiftShareButton"));

        h = Garage(2000, () => { PlayerPrefsObject.lastShareGift(T.AddHours(-4.1)); PlayerPrefsObject.rewardedVideoGiftCarCnt(2); });
        h.Execute("click Pickup");
        Assert.Contains("- button GiftShareButton", h.Execute("click GiftShareButton"));
        Assert.True(Unlocked("Pickup"));
        Assert.Equal(T, PlayerPrefsObject.lastShareGift());
        Assert.Equal(0, PlayerPrefsObject.rewardedVideoGiftCarCnt());
    }

    [Fact]
    public void TheDailyRewardComesOncePerDayAndGrows()
    {
        var h = Garage(0);
        h.Execute("click DailyVideoButton");
        Assert.Contains("+ text CreditsText: 1,000", h.Execute("wait 1"));
        Assert.Contains("not interactable", h.Execute("click DailyVideoButton"));

        // Moves the clock, leaves and re-enters the garage so that the reward state is read again,
        // then tries a claim and returns everything shown.
        Func<int, string> claimAfter = hours =>
        {
            SetClock(T.AddHours(hours));
            h.Execute("click CancelButton");
            h.Execute("click GarageButton");
            return h.Execute("click DailyVideoButton") + h.Execute("wait 1");
        };
        // At 23 hours after the first claim it is too soon. At 25 hours the second claim pays
        // 1,100 more for a total of 2,100, and 8 of the 10 claims remain.
        Assert.Contains("not interactable", claimAfter(23));
        Assert.Contains("+ text CreditsText: 2,100", claimAfter(25));
        Assert.Equal("8", GameObject.Find("DailyVideoRemainingText").GetComponent<Text>().text);

        // Once the claims reach the limit (10), none comes however long the wait.
        PlayerPrefs.SetInt("DailyVideoCount", 10);
        Assert.Contains("not interactable", claimAfter(50));
    }
}

/*
 * Checks challenge mode end to end through HostConsole commands, and checks a race controller's
 * split, lap and position rules directly. Most tests start with Enter, which opens the menu scene
 * with a chosen credit balance, enters challenge mode and puts the car in a challenge trigger.
 * Enter leaves the console, the ChallengeManager and the active ChallengeRace in fields.
 * RaceToTheFinish lets a race AI drive the player's car and steps the host one second at a time
 * until the race ends. The last test opens a race track on its own, adds two drivers by hand and
 * fires split triggers through Pass.
 */
using System.Text;
using Host;
using UnityEngine;
using Xunit;

public class ChallengeTests
{
    /// <summary>
    /// Set by Enter and used by the tests and RaceToTheFinish. xUnit makes a new instance for each
    /// test, so nothing carries over from one test to the next.
    /// </summary>
    HostConsole h;
    ChallengeManager cm;
    ChallengeRace race;

    // Challenge mode; the car is put in a challenge's trigger (the first by default), which shows its panel.
    void Enter(int credits = 2000, int index = 0)
    {
        Fresh.Start();
        // The callback stores the starting credits that later checks compare against. An Enter(10)
        // balance still reads 10 when no paid race starts.
        h = HostConsole.Open("MenuScene", () => PlayerPrefsObject.credits(credits));
        h.Execute("click PlayChallengeButton");
        h.Execute("wait 2");
        cm = Object.FindObjectOfType<ChallengeManager>();
        // Moving the car into the trigger is what brings up the panel, and the two frames let that
        // show in the host's output.
        cm.gameplay.playerCar.transform.position = GameSceneBuilder.challengePositions[index];
        Assert.Contains("+ panel ChallengePanel", h.Execute("frames 2"));
        race = (ChallengeRace)cm.active;
    }

    [Fact]
    public void PaidRaceIsRacedToTheFinishAndExitPaysTheRewardAndSavesTheTimes()
    {
        // Distance pay is set to zero so the balance changes only by the race price and reward.
        // The finally block restores this shared static for later tests.
        int perKm = GameSettings.creditsByEach10Km;
        GameSettings.creditsByEach10Km = 0;
        try
        {
            Enter();
            // One lap keeps the race inside RaceToTheFinish's limit of 90 one-second steps.
            race.laps = 1;
            h.Execute("click ChallengeCreditsButton");
            h.Execute("wait 3");
            // For example, a price of 500 and a reward of 1,000 would give 2000 - 500 + 1000 =
            // 2,500 credits.
            int credits = 2000 - race.leveledPrice + race.leveledReward;
            RaceController rc = Object.FindObjectOfType<RaceController>();
            // A paid race fills the grid with six drivers, while practice has one (checked in the
            // practice test).
            Assert.Equal(6, rc.raceDrivers.Count);
            Car car = cm.gameplay.playerCar;
            string log = RaceToTheFinish(rc);
            foreach (string text in new[] { "RaceMessageText: 3", "RaceMessageText: 2", "RaceMessageText: 1", "RaceElapsedLapsText: L01", "PlayerPositionText: P01", "RaceMessageText: Race Finished", "FinalRewardText: You have earned " + race.leveledReward.ToString("N0") })
                Assert.Contains(text, log);
            // Kept before exiting, because exit removes the RaceController, as the check below
            // shows.
            RaceDriver player = rc.playerRaceDriver;

            cm.gameplay.input.enabled = true;
            h.Execute("click ChallengeExitButton");
            h.Execute("wait 6");
            Assert.Null(Object.FindObjectOfType<RaceController>());
            Assert.Equal(GameSceneBuilder.challengePositions[0], car.transform.position);
            // The player's lap and race times become challenge 0's saved best times, and the saved
            // level is marked won.
            Assert.Equal(player.bestLapTime, ChallengeRace.historicBestLapTime(0));
            Assert.Equal(player.raceElapsedTime, ChallengeRace.historicBestRaceTime(0));
            Assert.True(PlayerPrefsHelper.GetObject<GameSettings.GameLevel>("challengeRaceGameLevel", null).won);
            // The menu's credits text and, after ExitButton, the saved balance must both match the
            // expected total.
            Assert.Contains("text CreditsText: " + credits.ToString("N0"), h.Execute("show"));
            h.Execute("click ExitButton");
            Assert.Equal(credits, PlayerPrefsObject.credits());
            Assert.Empty(Engine.errors);
        }
        finally { GameSettings.creditsByEach10Km = perKm; }
    }

    [Fact]
    public void TheThirdRaceRunsAnticlockwiseFromItsGridAndCountsItsLaps()
    {
        Enter(2000, 2);
        // Two laps show the lap text reaching L02 when the race runs in reverse.
        race.laps = 2;
        h.Execute("click ChallengeCreditsButton");
        h.Execute("wait 3");
        RaceController rc = Object.FindObjectOfType<RaceController>();
        Assert.Equal(-1, rc.direction);
        // The player's car starts east of the line heading west.
        Transform car = cm.gameplay.playerCar.transform;
        Assert.True(car.position.x > 0f && car.forward.x < 0f);
        string log = RaceToTheFinish(rc);
        foreach (string text in new[] { "RaceElapsedLapsText: L01", "RaceElapsedLapsText: L02", "RaceMessageText: Race Finished", "FinalRewardText: You have earned " + race.leveledReward.ToString("N0") })
            Assert.Contains(text, log);
    }

    // The player's car is driven round in the race's direction by a race AI with more grip than the opponents,
    // until all finish with the player first; returns what the host printed.
    string RaceToTheFinish(RaceController rc)
    {
        // The AI follows the race's track spline in the race's direction and is started by
        // onRaceStart. Player input is switched off so that only the AI drives the car.
        VehicleRaceDriverAI ai = cm.gameplay.playerCar.gameObject.AddComponent<VehicleRaceDriverAI>();
        ai.spline = rc.track;
        ai.direction = rc.direction;
        ai.overrideControllerSetup = true;
        ai.tireFriction = 4f;
        rc.onRaceStart.AddListener(ai.StartAI);
        cm.gameplay.input.enabled = false;
        StringBuilder log = new StringBuilder();
        // Runs at most 90 one-second waits and stops once the state is Finish. A race that runs
        // longer fails the checks below.
        for (int s = 0; s < 90 && rc.raceState != RaceController.RaceState.Finish; s++) log.AppendLine(h.Execute("wait 1"));
        Assert.Equal(1, rc.playerRaceDriver.finalPosition);
        Assert.All(rc.raceDrivers, d => Assert.Equal(RaceDriver.DriverState.Finish, d.driverState));
        return log.ToString();
    }

    [Fact]
    public void NoPaidStartWithoutTheCreditsAndPracticeHasNoLapLimitAndPaysNothing()
    {
        Enter(10);
        // With 10 credits the paid start button is not interactable, so the click starts nothing
        // and the balance stays at 10.
        Assert.Contains("not interactable", h.Execute("click ChallengeCreditsButton"));
        h.Execute("wait 3");
        Assert.Null(Object.FindObjectOfType<RaceController>());
        Assert.Equal(10, PlayerPrefsObject.credits());
        h.Execute("click ChallengePracticeButton");
        // Practice's lap text shows no lap limit, and its race has a single driver.
        Assert.Contains("RaceLapsText: |--", h.Execute("wait 3"));
        Assert.Single(Object.FindObjectOfType<RaceController>().raceDrivers);
        h.Execute("wait 12");
        h.Execute("click ChallengeExitButton");
        // Leaving practice neither updates nor earns credits.
        Assert.False(race.updateCredits);
        Assert.Equal(0, race.earnedCredits);
    }

    [Fact]
    public void AFinishedRacePaysByFinalPosition()
    {
        Enter();
        // The share of the leveled reward for each finish position, where 4th to 6th are negative
        // and so cost credits. With a reward of 1,000, 2nd place earns floor(550) = 550 and 4th
        // earns -100. FloorToInt rounds down, so a reward of 999 at 4th gives floor(-99.9) = -100.
        float[] share = { 1f, 0.55f, 0.35f, -0.1f, -0.15f, -0.2f };
        for (int p = 1; p <= 6; p++)
        {
            // After each exit the panel comes back within two seconds, because the car is returned
            // to the challenge's position.
            if (p > 1) Assert.Contains("+ panel ChallengePanel", h.Execute("wait 2"));
            h.Execute("click ChallengePlayButton");
            h.Execute("wait 3");
            // The reward follows the level, which each finished race saves.
            int expected = Mathf.FloorToInt(race.leveledReward * share[p - 1]);
            RaceController rc = Object.FindObjectOfType<RaceController>();
            // The finish is set directly on the controller and the player's driver instead of
            // racing, so all six places are checked quickly.
            rc.raceState = RaceController.RaceState.Finish;
            rc.playerRaceDriver.driverState = RaceDriver.DriverState.Finish;
            rc.playerRaceDriver.finalPosition = p;
            h.Execute("click ChallengeExitButton");
            Assert.Equal(expected, race.earnedCredits);
        }
    }

    [Fact]
    public void SplitsCountLapsInOrderAndPositionsFollowProgressThenTheFinish()
    {
        Fresh.Start();
        // The race track scene is opened on its own, without the menu or a challenge.
        HostConsole.Open("RaceTrack1");
        RaceController rc = Object.FindObjectOfType<RaceController>();
        rc.laps = 2;
        RaceDriver a = Driver(rc, 1), b = Driver(rc, 2);
        int laps = 0, ends = 0;
        rc.onRaceStartLap.AddListener(() => laps++);
        rc.onRaceEnd.AddListener(() => ends++);
        // Init places the drivers on the grid, with b, the second driver added, on grid position
        // 1.
        rc.Init();
        Assert.Equal(rc.gridPositions[1].transform.position, b.transform.position);
        // A zero countdown lets the race start on the next frame.
        rc.StartCountdown(0);
        Engine.Frame();
        Assert.Equal(RaceController.RaceState.Race, rc.raceState);

        // Crossing split 2 out of order and split 0 a second time does not add laps. After these
        // crossings a is on lap 1 and onRaceStartLap has fired once.
        Pass(rc, a, 0, 2, 0, 1);
        Pass(rc, b, 0);
        Assert.Equal(1, a.lap);
        Assert.Equal(1, laps);
        // On the same lap, b at 45 trails a at 135, then leads once moved to 160. Each
        // Engine.Frame recomputes the positions.
        b.transform.position = RaceSceneBuilder.Point(45f, 0f);
        a.transform.position = RaceSceneBuilder.Point(135f, 0f);
        Engine.Frame();
        Assert.Equal(2, b.position);
        b.transform.position = RaceSceneBuilder.Point(160f, 0f);
        Engine.Frame();
        Assert.Equal(1, b.position);

        // Time passes between laps so that lap times differ. b's last lap takes 0.5 s against
        // about 1 s for the one before, so its lap-time difference is negative.
        Engine.Wait(1f);
        Pass(rc, a, 2, 3, 0);
        Pass(rc, b, 1, 2, 3, 0);
        Engine.Wait(0.5f);
        Pass(rc, b, 1, 2, 3, 0);
        Assert.Equal(1, b.finalPosition);
        Assert.True(b.diffLastBestLapTime < 0f);
        // onRaceEnd waits for every driver. It has not fired after b finishes and fires once a
        // finishes.
        Assert.Equal(0, ends);
        Pass(rc, a, 1, 2, 3, 0);
        Assert.Equal(2, a.finalPosition);
        Assert.Equal(2, laps);
        Assert.Equal(1, ends);
        Assert.Equal(RaceController.RaceState.Finish, rc.raceState);
        Assert.Equal(a.raceElapsedTime, a.historicBestRaceTime);
    }

    /// <summary>
    /// Fires each split's onEnter for the driver in the given order, as if the car had driven
    /// through those triggers.
    /// </summary>
    static void Pass(RaceController rc, RaceDriver d, params int[] splits)
    {
        foreach (int i in splits) rc.splits[i].onEnter.Invoke(d, rc.splits[i]);
    }

    static RaceDriver Driver(RaceController rc, int number)
    {
        RaceDriver d = new GameObject("Driver" + number).AddComponent<RaceDriver>();
        // Number 1 is flagged as the player. Each driver gets a Rigidbody, joins the race and
        // starts when onRaceStart fires.
        d.SetDriver(number, d.name, number == 1, null, rc.track, 1, d.gameObject.AddComponent<Rigidbody>(), null, null, 8f);
        rc.AddDriver(d);
        rc.onRaceStart.AddListener(d.StartRace);
        return d;
    }
}

/*
 * Plays thief mode to check when the police start a chase, how a catch or an escape ends it, and
 * the rules for barricades and for the time after a catch. Start resets the game, starts thief
 * mode, collects the police cars and parks them all stopped at (300, 0.4, 300) through Hold. Put
 * places a car facing +x and moving along that heading at a given speed. Touch drops police[0]
 * onto the player, checks that the chase started within 12 frames, then parks the police again.
 * Tests then move single police cars in, so each situation involves only the cars they place.
 */
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class ThiefModeTests
{
    HostConsole h;
    Gameplay g;
    Car[] police;

    // Thief mode with the free civil car; the patrols stand still unless a test lets them drive.
    void Start()
    {
        Fresh.Start();
        h = HostConsole.Open("MenuScene");
        h.Execute("click PlayThiefButton");
        h.Execute("wait 2");
        g = Object.FindObjectOfType<Gameplay>();
        police = Object.FindObjectsOfType<Car>().Where(c => c.mode == Car.Mode.Police).ToArray();
        Hold(new Vector3(300f, 0.4f, 300f));
    }

    void Hold(Vector3 at)
    {
        // The Stop state is set before moving the car so that it stays where it is put.
        foreach (Car p in police) { p.policeAI.policeState = VehiclePoliceAI.State.Stop; Put(p, at); }
    }

    static void Put(Car car, Vector3 at, float speed = 0f)
    {
        car.transform.position = at;
        // Every placed car faces +x, so a speed of 25 drives it along +x.
        car.transform.rotation = Quaternion.LookRotation(Vector3.right);
        car.GetComponent<Rigidbody>().velocity = car.transform.forward * speed;
    }

    // A police car touches the player: the chase starts at once.
    void Touch()
    {
        Put(police[0], g.playerCar.transform.position);
        h.Execute("frames 12");
        Assert.Equal(Gameplay.ThiefModeState.Chase, g.thiefModeState);
        Hold(new Vector3(300f, 0.4f, 300f));
    }

    [Fact]
    public void SpeedingInSightStartsTheChaseAndBeingHeldSlowEndsCaught()
    {
        Start();
        Assert.Equal(5, police.Length);
        Assert.Contains("0/0(0%)", h.Execute("show"));
        // The player moves at 25 m/s, with police[1] 20 m back in x and 10 m off in z, within
        // sight.
        Put(g.playerCar, new Vector3(-20f, 0.4f, 60f), 25f);
        Put(police[1], new Vector3(-40f, 0.4f, 70f));
        h.Execute("drive 1 0");
        h.Execute("wait 1");
        // After one second the player is flagged as speeding but not chased yet, and by 2.5 s the
        // chase is on.
        Assert.Equal(Gameplay.ThiefModeState.Free, g.thiefModeState);
        Assert.True(g.isInInfregement);
        h.Execute("wait 1.5");
        Assert.Equal(Gameplay.ThiefModeState.Chase, g.thiefModeState);
        // Every police car chases with lights on, only one has its siren on, and all barricades
        // are shown.
        Assert.All(police, p => Assert.Equal(VehiclePoliceAI.State.Chase, p.policeAI.policeState));
        Assert.All(police, p => Assert.True(p.policeLightsOn));
        Assert.Single(police, p => p.sirenOn);
        Assert.All(g.barricades, b => Assert.True(b.gameObject.activeSelf));

        h.Execute("drive 0 0");
        // The player stops with police[1] 8 m ahead. After 3.5 s the catch panel shows and all
        // sirens and lights are off.
        Put(g.playerCar, new Vector3(0f, 0.4f, 100f));
        Put(police[1], new Vector3(0f, 0.4f, 108f));
        h.Execute("wait 3.5");
        Assert.Equal(Gameplay.ThiefModeState.Free, g.thiefModeState);
        Assert.True(g.catchingPanel.gameObject.activeSelf);
        Assert.All(police, p => Assert.False(p.sirenOn || p.policeLightsOn));
        h.Execute("wait 2.5");
        // The catch costs 158 credits and counts zero escapes of one chase, with no level-up.
        Assert.Equal("658 (-158)", g.creditsInfoText.text);
        Assert.Contains("0/1(0%)", h.Execute("show"));
        Assert.False(g.levelUp.gameObject.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void NoChaseWhenABuildingHidesTheSpeedingPlayer()
    {
        Start();
        // Sight range is raised so that only the building, not distance, can block sight.
        foreach (Car p in police) p.policeAI.sightRange = 1000f;
        Hold(new Vector3(-50f, 0.4f, 30f));
        // The police wait at x -50 and the player speeds at x -10, with a building between them at
        // z 30.
        Put(g.playerCar, new Vector3(-10f, 0.4f, 30f), 25f);
        h.Execute("drive 1 0");
        h.Execute("wait 3");
        // The player is above the allowed speed, yet no infringement is flagged.
        Assert.True(g.playerCar.controller.speed > g.defaultAllowedMaxSpeed);
        Assert.False(g.isInInfregement);
        Assert.Equal(Gameplay.ThiefModeState.Free, g.thiefModeState);
    }

    [Fact]
    public void HeldInsideAShownBarricadeIsCaughtWhateverItsIndex()
    {
        Start();
        Touch();
        Barricade shown = g.barricades[1];
        Put(g.playerCar, shown.transform.position + Vector3.up * 0.4f);
        g.playerCar.transform.rotation = shown.transform.rotation;
        // Full activation and a sensor enter show barricade 1 while barricade 0 stays hidden, and
        // being held inside it for 3.5 s ends in a catch.
        shown.activationRatio = 1f;
        shown.OnSensorTriggerEnter(g.playerCar.GetComponent<Collider>());
        Assert.True(shown.isShown);
        Assert.False(g.barricades[0].isShown);
        h.Execute("wait 3.5");
        Assert.True(g.catchingPanel.gameObject.activeSelf);
    }

    [Fact]
    public void EscapeNeedsTimeToEscapeOutOfSightInARow()
    {
        Start();
        // The minimum chase duration is removed and the escape needs 2 s out of sight.
        g.minChaseDuration = 0f;
        g.timeToEscape = 2f;
        Touch();
        h.Execute("wait 1.5");
        // police[2] sees the player from 40 m after 1.5 s unseen and resets that count. Another
        // 1.5 s unseen is short of 2 s, so the chase goes on. Had the first 1.5 s still counted,
        // the total would be 3 s and the player would have escaped. One more second makes 2.5 s,
        // which is enough.
        Put(police[2], g.playerCar.transform.position + Vector3.right * 40f);
        h.Execute("wait 0.5");
        Hold(new Vector3(300f, 0.4f, 300f));
        h.Execute("wait 1.5");
        Assert.Equal(Gameplay.ThiefModeState.Chase, g.thiefModeState);
        h.Execute("wait 1");
        Assert.Equal(Gameplay.ThiefModeState.Free, g.thiefModeState);
        Assert.True(g.escapingPanel.gameObject.activeSelf);
        h.Execute("wait 2.5");
        // The escape counts one of one and shows the level-up.
        Assert.Contains("1/1(100%)", h.Execute("show"));
        Assert.True(g.levelUp.gameObject.activeSelf);
    }

    [Fact]
    public void AfterACatchSpeedingIsIgnoredForRestorePoliceTime()
    {
        Start();
        Touch();
        Put(police[1], g.playerCar.transform.position + Vector3.forward * 8f);
        h.Execute("wait 3.5");
        // After the catch restoringAfterChase is set, and 3 s at 25 m/s during it are not flagged.
        Assert.True(g.restoringAfterChase);
        Put(g.playerCar, g.playerCar.transform.position, 25f);
        h.Execute("drive 1 0");
        h.Execute("wait 3");
        Assert.Equal(Gameplay.ThiefModeState.Free, g.thiefModeState);
        Assert.False(g.isInInfregement);
    }

    [Fact]
    public void APoliceCarChasingAtSpeedStopsBesideTheStoppedPlayerAndTheCatchFollows()
    {
        Start();
        Touch();
        Put(g.playerCar, new Vector3(0f, 0.4f, 100f));
        // police[1] starts 60 m away chasing at 26 m/s. It must stop within 3 to 10 m of the
        // player at under 1 m/s, and the catch follows 2 s later.
        Put(police[1], new Vector3(-60f, 0.4f, 100f), 26f);
        police[1].policeAI.policeState = VehiclePoliceAI.State.Chase;
        h.Execute("wait 5");
        Assert.InRange(Vector3.Distance(police[1].transform.position, g.playerCar.transform.position), 3f, 10f);
        Assert.True(police[1].controller.speed < 1f);
        h.Execute("wait 2");
        Assert.True(g.catchingPanel.gameObject.activeSelf);
    }
}

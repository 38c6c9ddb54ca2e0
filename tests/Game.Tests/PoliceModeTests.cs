/*
 * Plays police mode from the menu to check catching a thief by ramming, how contacts drain the
 * thief's stamina, and when a thief escapes. Play resets the game, saves PoliceSedan as unlocked,
 * starts police mode and keeps the Gameplay in g. Place freezes the thief by switching off its AI
 * and controller and zeroing its velocity, then resets the player car, so positions set by a test
 * stay put between frames.
 */
using Host;
using UnityEngine;
using Xunit;

public class PoliceModeTests
{
    HostConsole h;
    Gameplay g;

    // Police mode from the menu with an owned class-2 police car (bonus factor |2 - 3| = 1).
    void Play()
    {
        Fresh.Start();
        // The unlock key is saved before the menu opens, so police play is allowed.
        h = HostConsole.Open("MenuScene", () => PlayerPrefs.SetInt(GameSettings.unlockedKeyPrefix + "PoliceSedan", 1));
        h.Execute("click PlayPoliceButton");
        h.Execute("wait 1");
        g = Object.FindObjectOfType<Gameplay>();
    }

    VehicleThiefAI Thief() { return Object.FindObjectOfType<VehicleThiefAI>(); }

    // Holds the thief still (escaping) at a place, the player still at another.
    void Place(VehicleThiefAI thief, Vector3 thiefAt, Vector3 playerAt)
    {
        thief.enabled = thief.controller.enabled = false;
        thief.controller.cachedRigidbody.velocity = Vector3.zero;
        thief.transform.position = thiefAt;
        g.playerCar.ResetCar(playerAt, Quaternion.identity);
    }

    bool Shown(string name) { return HostConsole.FindObject(name).activeInHierarchy; }

    [Fact]
    public void RammingTheThiefUntilItsStaminaIsGoneCatchesItPaysAndBringsANewThief()
    {
        Play();
        Assert.Contains("button PoliceSirenButton", h.Execute("show"));
        h.Execute("click PoliceSirenButton");
        Assert.True(g.playerCar.sirenOn);
        var thief = Thief();
        // Runs up to ten head-on passes and stops as soon as the catch splash shows.
        for (int i = 0; i < 10 && !Shown("ThiefCatchedSplashScreen"); i++)
        {
            // Head-on from 10 m ahead at 30 m/s.
            var t = thief.transform;
            // The player is placed 10 m ahead of the thief and turned 180 degrees from its
            // heading, so the two face each other.
            g.playerCar.ResetCar(t.position + t.forward * 10f, t.rotation * Quaternion.Euler(0, 180, 0));
            g.playerCar.controller.cachedRigidbody.velocity = g.playerCar.transform.forward * 30f;
            h.Execute("drive 1 0");
            h.Execute("wait 0.5");
            // The first pass's contact has already put the thief into Escaping.
            if (i == 0) Assert.Equal(VehicleThiefAI.State.Escaping, thief.thiefState);
        }
        Assert.Contains("panel ThiefCatchedSplashScreen", h.Execute("show"));
        h.Execute("wait 2.6");
        // The catch pays 158, shown next to the new total of 1158. It counts one of one thieves
        // caught, and a new thief appears that is looking for the police.
        Assert.Equal("1158 (+158)", g.creditsInfoText.text);
        Assert.Equal("1/1(100%)", g.policeCountsText.text);
        Assert.NotEqual(thief, Thief());
        Assert.Equal(VehicleThiefAI.State.FindPolice, Thief().thiefState);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheFirstContactStartsTheEscapeAndLaterContactsDrainOnEnterAndWhileStaying()
    {
        Play();
        var thief = Thief();
        Vector3 at = thief.transform.position, away = at + Vector3.right * 20f;
        Place(thief, at, away);
        var player = g.playerCar.controller.cachedRigidbody;
        // A kinematic player moves exactly where its position is set, without physics pushing it
        // back.
        player.isKinematic = true;
        h.Execute("frames 1");
        g.playerCar.transform.position = at;
        // The player spends one frame away and one frame on the thief, and this first contact
        // starts the escape at full stamina with the stamina panel shown.
        h.Execute("frames 1");
        Assert.Equal(VehicleThiefAI.State.Escaping, thief.thiefState);
        Assert.Equal(1f, g.thiefStaminiaBar.value);
        Assert.Contains("panel ThiefStaminaPanel", h.Execute("show"));

        // Stepping away and back makes a new contact.
        g.playerCar.transform.position = away;
        h.Execute("frames 1");
        g.playerCar.transform.position = at;
        player.velocity = Vector3.forward * 40f;
        h.Execute("frames 1");
        // Entering at 40 m/s drains 40 × 0.0085 = 0.34, which leaves 0.66.
        Assert.Equal(1f - 40f * 0.0085f, g.thiefStaminiaBar.value, 2);

        player.velocity = Vector3.zero;
        h.Execute("wait 1");
        // One second of staying in contact at rest drains 0.15 more: 0.66 - 0.15 = 0.51, shown as
        // 51%.
        Assert.Equal(1f - 40f * 0.0085f - 0.15f, g.thiefStaminiaBar.value, 2);
        Assert.Contains("text ThiefStaminaText: 51%", h.Execute("show"));
        // The stamina bar mirrors the thief car's normalized health.
        Assert.Equal(g.thiefStaminiaBar.value, thief.GetComponent<Car>().health.currentNormalizedHealth);
    }

    [Fact]
    public void TheThiefEscapesOnlyFarAndOutOfSightAndTheEscapeCostsTheLossCredits()
    {
        Play();
        // The escape time is shortened so that one second of waiting is enough.
        g.thiefTimeToEscape = 0.5f;
        var thief = Thief();
        thief.SetThiefState(VehicleThiefAI.State.Escaping);
        // Far, in sight down the road.
        Place(thief, new Vector3(0, 0.4f, 60), Vector3.zero);
        h.Execute("wait 1");
        Assert.False(Shown("ThiefEscapedSplashScreen"));
        // Near, behind the building at x -25, z 30.
        Place(thief, new Vector3(-12, 0.4f, 30), new Vector3(-40, 0.4f, 30));
        h.Execute("wait 1");
        Assert.False(Shown("ThiefEscapedSplashScreen"));
        // Far and behind it.
        Place(thief, new Vector3(-40, 0.4f, 30), Vector3.zero);
        h.Execute("wait 1");
        // Only far and hidden together let the thief escape.
        Assert.True(Shown("ThiefEscapedSplashScreen"));

        h.Execute("wait 2.6");
        // creditsByLose 500 + bonus round(500 * level 3/19) * 1.
        Assert.Equal("579 (-79)", g.creditsInfoText.text);
        Assert.Equal("0/1(0%)", g.policeCountsText.text);
        // The saved thief level records a loss.
        Assert.False(PlayerPrefsHelper.GetObject<GameSettings.GameLevel>("thiefGameLevel", null).won);
        Assert.NotEqual(thief, Thief());
    }
}

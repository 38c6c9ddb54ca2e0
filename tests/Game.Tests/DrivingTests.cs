/*
 * Plays the game scene through the host console to check throttle movement, distance credits, the
 * test drive's return to the garage, saving on exit, traffic lights and out-of-bounds handling.
 * The constructor resets the engine before each test. Drive opens the scene in challenge mode with
 * no test car set, and runs prepare after that, so prepare can add saved values on top. Game looks
 * up the scene's Gameplay on each read, so it follows scene reloads.
 */
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DrivingTests
{
    public DrivingTests() { Fresh.Start(); }

    static HostConsole Drive(System.Action prepare = null)
    {
        return HostConsole.Open("GameScene", () =>
        {
            GameScene.gameMode = AppConst.GameMode.Challenge;
            GameScene.testCarSetting = null;
            if (prepare != null) prepare();
        });
    }

    static Gameplay Game { get { return Object.FindObjectOfType<Gameplay>(); } }

    [Fact]
    public void ThrottleMovesTheCarAndTheDistanceCreditsArrive()
    {
        var h = Drive();
        h.Execute("wait 1");
        // This is the balance shown before any distance has been driven.
        Assert.Contains("text CreditsText: 2,000", h.Execute("show"));
        h.Execute("drive 1 0");
        string shown = h.Execute("wait 10");
        Vector3 p = Game.playerCar.transform.position;
        // Ten seconds of straight throttle must carry the car more than 150 m along z with almost
        // no sideways drift.
        Assert.True(p.z > 150f && Mathf.Abs(p.x) < 0.01f, p.ToString());
        Assert.Contains("+ text SpeedText: ", shown);
        Assert.Contains("+ text RpmText: ", shown);
        // Distance pays 2 credits for each whole 100 m. For example, totalDistance 345 gives
        // floor(3.45) = 3 steps and 6 credits, so the expected text is 2,006.
        int paid = Mathf.FloorToInt(Game.totalDistance / 100f) * 2;
        // N0 in the game's culture gives the same thousands separator as the UI text.
        Assert.Contains("text CreditsText: " + (2000 + paid).ToString("N0", LocalizationHelper.cultureInfo), shown);
        Assert.True(paid > 0);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheTestDriveEndsWithTheSplashAndReturnsToTheGarageOnTheTestedCar()
    {
        var h = HostConsole.Open("MenuScene");
        h.Execute("click GarageButton");
        h.Execute("click Coupe");
        h.Execute("click TestCarButton");
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal("PlayerCar_Coupe", Game.playerCar.name);
        // The splash must not show up to one second before carTestDuration, but must show within
        // the next 1.6 s.
        Assert.DoesNotContain("CarTestEndSplashScreen", h.Execute("wait " + (Game.carTestDuration - 1f)));
        Assert.Contains("+ panel CarTestEndSplashScreen", h.Execute("wait 1.6"));
        // After 1.5 s more the game scene is still active, and after one more second the garage
        // has loaded, so the return comes after a delay.
        h.Execute("wait 1.5");
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        h.Execute("wait 1");
        Assert.Equal("GarageScene", SceneManager.GetActiveScene().name);
        // The garage knows it was reached from a test drive and keeps the tested car selected.
        Assert.True(AppConst.garageScene.fromTestCar);
        Assert.Equal("Coupe", AppConst.garageScene.selectedCarSetting.name);
    }

    [Fact]
    public void ASavedDistancePaysTheNext10KmAndEach100mOnce()
    {
        // A saved distance of 9950 is 50 m short of the 10 km milestone.
        var h = Drive(() => PlayerPrefsObject.totalDistance(9950f));
        h.Execute("wait 1");
        h.Execute("drive 1 0");
        Gameplay g = Game;
        while (g.totalDistance < 10150f) h.Execute("frames 1");
        Assert.True(g.totalDistance < 10200f);
        // 10 km: 250 with its info text; 100 m steps at 10000 and 10100: 2 each.
        Assert.Equal("2,254", g.creditsText.text);
        Assert.Equal("10km, 250", g.creditsInfoText.text);
    }

    [Fact]
    public void LeavingSavesCreditsDistanceAndCoinsOnce()
    {
        var h = Drive();
        h.Execute("wait 1");
        // A pause saves; after the resume, what is earned is saved again on leaving.
        Engine.Pause(true);
        Engine.Pause(false);
        Gameplay g = Game;
        // Moving the car onto the first gold coin collects it within two frames, which adds 100
        // credits to 2,000.
        g.playerCar.transform.position = GameObject.Find("GoldCollectablesCoin0").transform.position;
        h.Execute("frames 2");
        Assert.Equal("2,100", g.creditsText.text);
        float distance = g.totalDistance;
        // Some distance has already accrued, so the saved distance check below compares a non-zero
        // value.
        Assert.True(distance > 10f);
        h.Execute("click ExitButton");
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        // On leaving, the credits, the total distance and the coin group's string are written to
        // PlayerPrefs.
        Assert.Equal(2100, PlayerPrefsObject.credits());
        Assert.Equal(distance, PlayerPrefsObject.totalDistance(), 1);
        Assert.Equal("0", PlayerPrefs.GetString("collectableGroup_GoldCollectables"));

        // Again, without earning: nothing is added twice, and the picked coin stays picked.
        SceneManager.LoadScene("GameScene");
        // Loading the scene directly and running 60 frames restarts it without Drive's setup.
        HostConsole.RunFrames(60);
        // The coin picked in the first run stays inactive after the reload because its group state
        // was saved.
        Assert.False(HostConsole.FindObject("GoldCollectablesCoin0").activeSelf);
        h.Execute("click ExitButton");
        // Credits stay at 2100, so the second exit does not add the earlier earnings again.
        Assert.Equal(2100, PlayerPrefsObject.credits());
    }

    [Fact]
    public void TrafficLightsSwitchedOffAndBackToFlashingShowAgain()
    {
        var h = Drive();
        h.Execute("wait 1");
        TrafficLights lights = Object.FindObjectOfType<TrafficLights>();
        // Each mode change needs one frame before the yellow lamps follow it.
        lights.mode = TrafficLights.Mode.Off;
        h.Execute("frames 1");
        Assert.False(lights.yellowLights[0].enabled);
        lights.mode = TrafficLights.Mode.IntermitentYellow;
        h.Execute("frames 1");
        Assert.True(lights.yellowLights[0].enabled);
    }

    [Fact]
    public void ACarLeavingTheBoundsIsStoppedAtTheOriginAndAnythingElseIsDestroyed()
    {
        var h = Drive();
        h.Execute("drive 1 0");
        h.Execute("wait 3");
        Car car = Game.playerCar;
        // The car at z 605 and the crate at x 405 are both placed far outside the area the car
        // drives in.
        car.transform.position = new Vector3(0f, 0.4f, 605f);
        var crate = new GameObject("Crate", typeof(Rigidbody), typeof(BoxCollider));
        crate.transform.position = new Vector3(405f, 1f, 0f);
        h.Execute("frames 1");
        // Unity's overloaded == reports a destroyed object as null, so this checks that the crate
        // was destroyed within one frame.
        Assert.True(crate == null);
        Assert.Equal(Vector3.zero, car.controller.cachedRigidbody.velocity);
        // The car is not destroyed: it is stopped and reset to z about 0 at height about 1.5.
        Assert.Equal(0f, car.transform.position.z, 1);
        Assert.Equal(1.5f, car.transform.position.y, 1);
    }
}

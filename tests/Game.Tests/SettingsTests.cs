/*
 * Checks the options set from the menu, how they reach the gameplay and the car and survive a
 * scene reload, and also unit toggles, driver aids, leaderboards and the games service stub. The
 * constructor resets the game and installs new project data. Play starts thief mode from the menu
 * and waits three seconds before returning the Gameplay.
 */
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    public SettingsTests() { Fresh.Start(); AppConst.projectData = new ProjectData(); }

    static Gameplay Play(HostConsole h)
    {
        h.Execute("click PlayThiefButton");
        h.Execute("wait 3");
        return Object.FindObjectOfType<Gameplay>();
    }

    [Fact]
    public void OptionsChangeWhatTheGameAndTheCarUseAndSurviveARestart()
    {
        var h = HostConsole.Open("MenuScene");
        h.Execute("click OptionsButton");
        h.Execute("dropdown SteeringModeDropdown 1");
        // Switching MPH on turns the km/h toggle off.
        Assert.Contains("+ toggle KmhToggle: off", h.Execute("toggle MphToggle on"));
        h.Execute("toggle FogToggle off");
        h.Execute("toggle GaugeToggle off");
        h.Execute("toggle GraphicsQualityToggle off");
        // Switching fog off clears RenderSettings.fog at once, and switching graphics quality off
        // shows the low-quality label.
        Assert.False(RenderSettings.fog);
        Assert.Equal("Low quality", HostConsole.FindObject("GraphicsQualityText").GetComponent<Text>().text);

        // Reloading the menu and opening options must show the saved choices again.
        SceneManager.LoadScene("MenuScene");
        Engine.Frame();
        string shown = h.Execute("click OptionsButton");
        Assert.Contains("dropdown SteeringModeDropdown: 1", shown);
        Assert.Contains("toggle MphToggle: on", shown);
        Assert.Contains("toggle GaugeToggle: off", shown);
        h.Execute("click OptionsCloseButton");
        Gameplay g = Play(h);
        // Dropdown index 1 becomes Buttons steering in the game, and the MPH choice and the hidden
        // gauge panel carry over as well.
        Assert.Equal(VehicleETCInput.SteeringMode.Buttons, g.input.steeringMode);
        Assert.Equal(MathHelper.abbreviation_MPH, g.unitSpeedLabel);
        Assert.False(HostConsole.FindObject("GaugePanel").activeInHierarchy);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void UnitTogglesSetTheLabelsAndFactorsOnlyWhenSwitchedOn()
    {
        Gameplay g = Play(HostConsole.Open("MenuScene"));
        g.MPHUnitToggle(true);
        Assert.Equal(new object[] { MathHelper.abbreviation_MPH, MathHelper.abbreviation_mi, MathHelper.kmh2mph, MathHelper.km2mi },
            new object[] { g.unitSpeedLabel, g.unitLengthLabel, g.unitSpeedFactor, g.unitLengthFactor });
        // Switching km/h off leaves the MPH units in place. Only switching it on sets the km/h
        // labels and factors of 1.
        g.KmhUnitToggle(false);
        Assert.Equal(MathHelper.abbreviation_MPH, g.unitSpeedLabel);
        g.KmhUnitToggle(true);
        Assert.Equal(new object[] { MathHelper.abbreviation_Kmh, MathHelper.abbreviation_Km, 1f, 1f },
            new object[] { g.unitSpeedLabel, g.unitLengthLabel, g.unitSpeedFactor, g.unitLengthFactor });
    }

    [Fact]
    public void AnAidAtZeroIsSwitchedOffOnThePlayersCar()
    {
        // Traction control saved at 0 is off on the car, while brake assist stays on with its
        // saved ratio.
        var car = Play(HostConsole.Open("MenuScene", () => PlayerPrefsObject.tractionControl(0f))).playerCar.controller;
        Assert.False(car.tractionControl);
        Assert.True(car.brakeAssist);
        Assert.Equal(PlayerPrefsObject.brakeAssist(), car.brakeAssistRatio);
    }

    [Fact]
    public void LeaderboardsOpenFromTheMenuAndGetTheModesStatsWhenAGameIsLeft()
    {
        var h = HostConsole.Open("MenuScene");
        h.Execute("click LeaderboardsButton");
        // The games service here is the dummy wrapper, which logs what it would show.
        Assert.Contains("log: Games services: show leaderboards", h.Execute("click AllLeaderboardsButton"));
        Assert.Contains("show leaderboard leaderboard_challenge_race_02_best_lap", h.Execute("click ChallengeRace2LeaderboardButton"));
        Assert.IsType<DummyWrapper>(LeaderboardsHelper.gamesServices);
        h.Execute("click LeaderboardsCloseButton");
        Play(h);
        // Leaving the thief game reports the thief escapes stat.
        Assert.Contains("leaderboard_thief_mode_escapes reported", h.Execute("click ExitButton"));
    }

    [Fact]
    public void TheServiceReportsAndSignsInOnlyAfterInit()
    {
        var service = new DummyWrapper();
        var answers = new System.Collections.Generic.List<bool>();
        // A report and a sign-in before Init both answer false, and a report after Init answers
        // true.
        service.ReportScore(5, "board", answers.Add);
        service.Authenticate(answers.Add);
        service.Init();
        service.ReportScore(5, "board", answers.Add);
        Assert.Equal(new[] { false, false, true }, answers);
    }
}

// Host: builds GameScene's objects, fields and UI events as the editor's scene would hold them.
using EVP;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The two arrays pair up by index: entry i of each sets up ChallengeRace i+1, its trigger
    /// position and its lap direction.
    /// </summary>
    public static class GameSceneBuilder
    {
        // The spawn is at the origin facing +z: the patrol circuit crosses z 80..150, the main spline z 200,
        // the first challenge trigger sits at z 250.
        public static readonly Vector3[] challengePositions = { new Vector3(0f, 0f, 250f), new Vector3(150f, 0f, -150f), new Vector3(-150f, 0f, -150f) };
        // Each race's direction (1 clockwise, -1 anticlockwise); Scenes.all builds its RaceTrack scene for it.
        public static readonly int[] raceDirections = { 1, 1, -1 };

        /// <summary>
        /// Builds the scene in one pass. Later steps read fields set earlier, such as
        /// g.gameManager, g.input, the marker templates, the Exit button and the race HUD, so the
        /// blocks must keep this order.
        /// </summary>
        public static void BuildScene()
        {
            // The camera starts 8 m behind and 3 m above the spawn at the origin, and it looks at
            // a point 1 m up.
            Camera camera = Build.MainCamera(new Vector3(0f, 3f, -8f), new Vector3(0f, 1f, 0f));
            VehicleCameraController cameraController = camera.gameObject.AddComponent<VehicleCameraController>();
            Build.EventSystem();

            // Gameplay is the hub: nearly every object built below is stored in one of its fields
            // or handed one of its methods as a UI handler.
            Gameplay g = Build.Add<Gameplay>("Gameplay");
            g.cameraController = cameraController;
            // There is a single spawn point, a scene root at the origin.
            g.spawnPoints = new[] { Build.Go("SpawnPoint").transform };
            g.creditsPositiveColor = new Color(0f, 1f, 0f);
            g.creditsNegativeColor = Color.red;
            // CreditsAudio is a child of Gameplay's object and carries a one-second silent clip.
            g.creditsAudio = Build.Audio(Build.Go("CreditsAudio", g.transform), 1f);
            g.gameManager = Build.Add<GameManager>("GameManager");
            g.photonManager = Build.Add<PhotonManager>("PhotonManager");
            g.input = Build.Add<VehicleETCInput>("VehicleETCInput");
            // Gameplay and the input get the same camera controller, so both act on one camera.
            g.input.cameraController = cameraController;

            g.patrolCircuits = new[] {
                Spline("PatrolCircuit1", new Vector3(-60f, 0f, 80f), new Vector3(60f, 0f, 80f), new Vector3(60f, 0f, 150f), new Vector3(-60f, 0f, 150f)),
                Spline("PatrolCircuit2", new Vector3(100f, 0f, -20f), new Vector3(200f, 0f, -20f), new Vector3(200f, 0f, 120f), new Vector3(100f, 0f, 120f)),
            };
            // The main spline is a rectangle spanning x -100..100 and z -60..200.
            g.mainSpline = Spline("MainSpline", new Vector3(-100f, 0f, -60f), new Vector3(100f, 0f, -60f), new Vector3(100f, 0f, 200f), new Vector3(-100f, 0f, 200f));
            // The barricades face opposite ways. Each sensor sits at local z -40, so the first
            // (yaw 0, z 180) has its sensor at world z 140, and the second (yaw 180, z -40) has
            // its sensor at z -40 + 40 = 0.
            g.barricades = new[] { Barricade("Barricade1", g, new Vector3(0f, 0f, 180f), 0f), Barricade("Barricade2", g, new Vector3(0f, 0f, -40f), 180f) };

            Transform canvas = Build.Canvas("GameCanvas").transform;
            // The templates are children of an inactive holder, so they stay hidden in the scene
            // while they serve as marker sources.
            Transform templates = Build.Ui("MarkerTemplates", canvas, false);
            g.playerCarMarker = Build.Image("PlayerCarMarker", templates).rectTransform();
            g.driverCarMarker = Build.Image("DriverCarMarker", templates).rectTransform();
            g.thiefCarMarker = Build.Image("ThiefCarMarker", templates).rectTransform();
            g.policeCarMarker = Build.Image("PoliceCarMarker", templates).rectTransform();
            g.challengeRaceMarker = Build.Image("ChallengeRaceMarker", templates).rectTransform();

            g.creditsText = Build.Text("CreditsText", canvas, "");
            g.creditsInfoText = Build.Text("CreditsInfoText", canvas, "");
            // The Exit button is kept, because the race HUD's hideControls takes its RectTransform
            // further down.
            Button exit = Build.Button("ExitButton", canvas, "Exit", g.gameManager.Exit);
            Build.Button("CameraButton", canvas, "Camera", g.input.ChangeCamera);
            // Rear view while held: an event trigger raises the press on pointer down and the release on pointer up.
            EventTrigger rearView = Build.Button("RearViewButton", canvas, "Rear view").gameObject.AddComponent<EventTrigger>();
            // Each entry wraps a parameterless input call, so a press starts on pointer down and
            // ends on pointer up.
            rearView.triggers.Add(Trigger(EventTriggerType.PointerDown, g.input.RearViewPress));
            rearView.triggers.Add(Trigger(EventTriggerType.PointerUp, g.input.RearViewUp));
            // In-game options: steering and units through Gameplay; OptionsPanel switches the unit toggles.
            OptionsPanel options = Build.Panel("OptionsPanel", canvas, false).gameObject.AddComponent<OptionsPanel>();
            // The options are SteeringMode's names in the order Enum.GetNames returns them, and
            // the dropdown passes the chosen index to g.SetSteeringMode.
            Build.Dropdown("SteeringModeDropdown", options.transform, System.Enum.GetNames(typeof(VehicleETCInput.SteeringMode)), g.SetSteeringMode)
                .gameObject.AddComponent<SteeringModeUI>();
            // Each unit toggle gets two listeners, Gameplay's first and then OptionsPanel's, and
            // they run in that order on a change; Km/h starts on and MPH starts off.
            options.kmhToggle = Build.Toggle("KmhToggle", options.transform, "Km/h", true, g.KmhUnitToggle);
            options.kmhToggle.onValueChanged.AddListener(options.OnKmhToggle);
            options.kmhToggle.gameObject.AddComponent<UnitUI>().unit = MathHelper.Unit.Kmh;
            options.mphToggle = Build.Toggle("MphToggle", options.transform, "MPH", false, g.MPHUnitToggle);
            options.mphToggle.onValueChanged.AddListener(options.OnMphToggle);
            options.mphToggle.gameObject.AddComponent<UnitUI>().unit = MathHelper.Unit.Mph;
            // The options panel starts inactive; this button calls Show, and the Close button is
            // inside the panel itself.
            Build.Button("OptionsButton", canvas, "Options", options.Show);
            Build.Button("OptionsCloseButton", options.transform, "Close", options.Close);
            // Gameplay keeps only the siren button's RectTransform, not the Button.
            g.policeSirenButton = Build.Button("PoliceSirenButton", canvas, "Siren", g.TogglePoliceSiren).GetComponent<RectTransform>();

            g.numbersPanel = Build.Panel("NumbersPanel", canvas);
            NumbersPanel numbers = g.numbersPanel.gameObject.AddComponent<NumbersPanel>();
            numbers.gameplay = g;
            numbers.speedText = Build.Text("SpeedText", g.numbersPanel, "");
            numbers.distanceText = Build.Text("DistanceText", g.numbersPanel, "");
            g.gaugePanel = Build.Panel("GaugePanel", canvas);
            Gauge gauge = g.gaugePanel.gameObject.AddComponent<Gauge>();
            gauge.gameplay = g;
            gauge.arrow = Build.Image("GaugeArrow", g.gaugePanel).rectTransform();
            // The RPM text is owned by NumbersPanel but lives under GaugePanel.
            numbers.rpmText = Build.Text("RpmText", g.gaugePanel, "");
            g.allowedMaxSpeedPanel = Build.Panel("AllowedMaxSpeedPanel", canvas);
            // The speed-limit label is fixed text, and no field refers to it.
            Build.Text("AllowedMaxSpeedText", g.allowedMaxSpeedPanel, "80");

            g.mapPanel = Build.Panel("MapPanel", canvas);
            g.map = g.mapPanel.gameObject.AddComponent<Map>();
            g.map.container = Build.Ui("MapMarkers", g.mapPanel);
            g.radar = Build.Panel("RadarPanel", canvas).gameObject.AddComponent<Radar>();
            // The radar reuses the driver-car marker template as the prefab for its markers.
            g.radar.markerPrefab = g.driverCarMarker;
            // Multiplayer's room controls (pause, leave the room, test network, server time) show while the
            // Photon manager, which only multiplayer keeps, is in a room; one support logger.
            RectTransform room = Build.Panel("RoomPanel", canvas, false);
            // Joining shows or hides the room panel by the event's flag, while leaving always
            // hides it, whatever its argument.
            g.photonManager.onLocalJoinedRoom += joined => room.gameObject.SetActive(joined);
            g.photonManager.onLocalLeftRoom += left => room.gameObject.SetActive(false);
            Build.Toggle("PauseToggle", room, "Pause", false, g.OnPaused);
            // A lambda adapts PhotonNetwork.LeaveRoom to the button's UnityAction.
            Build.Button("LeaveRoomButton", room, "Leave room", () => PhotonNetwork.LeaveRoom());
            Build.Button("TestNetworkButton", room, "Test network", g.SwitchTestNetwork);
            room.gameObject.AddComponent<ServerTime>();
            g.photonManager.gameObject.AddComponent<SupportLogger>();

            g.thiefCountsPanel = Build.Panel("ThiefCountsPanel", canvas);
            g.thiefCountsText = Build.Text("ThiefCountsText", g.thiefCountsPanel, "");
            g.policeCountsPanel = Build.Panel("PoliceCountsPanel", canvas);
            g.policeCountsText = Build.Text("PoliceCountsText", g.policeCountsPanel, "");
            g.levelPanel = Build.Panel("LevelPanel", canvas);
            g.levelText = Build.Text("LevelText", g.levelPanel, "");
            g.levelUp = Build.Image("LevelUpImage", g.levelPanel);
            g.levelDown = Build.Image("LevelDownImage", g.levelPanel);

            g.catchingPanel = FadePanel("CatchingPanel", canvas, "Caught!");
            // The fade-in finish of each fade panel calls back into Gameplay.
            g.catchingPanel.onFinishedFadeIn.AddListener(g.CatchingPanel_OnFadeInFinish);
            g.escapingPanel = FadePanel("EscapingPanel", canvas, "Escaped!");
            g.escapingPanel.onFinishedFadeIn.AddListener(g.EscapingPanel_OnFadeInFinish);
            g.thiefCatchedSplashScreen = Splash("ThiefCatchedSplashScreen", canvas, "Thief caught!");
            g.thiefEscapedSplashScreen = Splash("ThiefEscapedSplashScreen", canvas, "Thief escaped!");
            g.carTestEndSplashScreen = Splash("CarTestEndSplashScreen", canvas, "Test drive over");
            g.onLeftRoomSplashScreen = Splash("OnLeftRoomSplashScreen", canvas, "You left the room");
            // The Try again button is a child of the left-room splash, so it shows only with that
            // splash.
            Build.Button("TryAgainButton", g.onLeftRoomSplashScreen.transform, "Try again", g.OnLeftRoomSplashScreen_TryAgain);

            RectTransform stamina = Build.Panel("ThiefStaminaPanel", canvas);
            g.thiefStaminiaBar = stamina.gameObject.AddComponent<StaminiaBar>();
            g.thiefStaminiaBar.fillImage = Build.Image("ThiefStaminaFill", stamina);
            g.thiefStaminiaBar.valueText = Build.Text("ThiefStaminaText", stamina, "");
            RectTransform connection = Build.Panel("ConnectionLoadingPanel", canvas);
            g.connectionLoadingPanel = connection.gameObject.AddComponent<ConnectionLoadingPanel>();
            g.connectionLoadingPanel.progressBarImage = Build.Image("ConnectionProgressBar", connection);
            g.connectionLoadingPanel.labelText = Build.Text("ConnectionLabelText", connection, "Connecting...");
            connection.gameObject.AddComponent<ShowStatusWhenConnecting>().Skin = new GUISkin { customStyles = new[] { new GUIStyle() } };

            // Race HUD: hides the game's exit and camera controls while racing.
            RectTransform hudT = Build.Panel("RaceHUD", canvas);
            // The same RaceHUD is stored in g.raceHUD and kept in hud for the races built below.
            RaceHUD hud = g.raceHUD = hudT.gameObject.AddComponent<RaceHUD>();
            hud.raceLapsText = Build.Text("RaceLapsText", hudT, "");
            hud.raceElapsedLapsText = Build.Text("RaceElapsedLapsText", hudT, "");
            hud.raceTimeText = Build.Text("RaceTimeText", hudT, "");
            hud.playerPositionText = Build.Text("PlayerPositionText", hudT, "");
            hud.lapTimeText = Build.Text("LapTimeText", hudT, "");
            hud.playerElapsedLapsText = Build.Text("PlayerElapsedLapsText", hudT, "");
            hud.lapTimeUpImage = Build.Image("LapTimeUpImage", hudT);
            hud.lapTimeDownImage = Build.Image("LapTimeDownImage", hudT);
            hud.messageText = Build.Text("RaceMessageText", hudT, "");
            hud.finalRewardText = Build.Text("FinalRewardText", hudT, "");
            hud.hideControls = new[] { exit.GetComponent<RectTransform>() };

            // Challenges: the manager, its panel (with its Fade), its loading panel and three races.
            ChallengeManager cm = g.challengeManager = Build.Add<ChallengeManager>("ChallengeManager");
            // The challenge race marker template from the hidden holder serves the manager's map
            // markers.
            cm.challengeRaceMarkerPrefab = g.challengeRaceMarker;
            RectTransform loadT = Build.Panel("ChallengeLoadingPanel", canvas);
            // The chained assignment gives ChallengeManager and Gameplay the same loading panel.
            cm.loadingPanel = g.challengeLoadingPanel = loadT.gameObject.AddComponent<ChallengeLoadingPanel>();
            // The loading panel's Fade sits on the same object as the panel.
            cm.loadingPanel.fade = loadT.gameObject.AddComponent<Fade>();
            cm.loadingPanel.progressBarImage = Build.Image("ChallengeProgressBar", loadT);
            RectTransform panelT = Build.Panel("ChallengePanel", canvas, false);
            panelT.gameObject.AddComponent<Fade>();
            // ChallengePanel goes onto the object whose Fade was added just before it; no field
            // stores that Fade.
            ChallengePanel panel = cm.panel = panelT.gameObject.AddComponent<ChallengePanel>();
            panel.titleText = Build.Text("ChallengeTitleText", panelT, "");
            panel.numberText = Build.Text("ChallengeNumberText", panelT, "");
            panel.priceText = Build.Text("ChallengePriceText", panelT, "");
            panel.rewardText = Build.Text("ChallengeRewardText", panelT, "");
            panel.bestLapTimeText = Build.Text("BestLapTimeText", panelT, "");
            panel.bestRaceTimeText = Build.Text("BestRaceTimeText", panelT, "");
            panel.creditsButton = Build.Button("ChallengeCreditsButton", panelT, "Pay", panel.CreditsButton_OnClick);
            panel.practiceButton = Build.Button("ChallengePracticeButton", panelT, "Practice", panel.PracticeButton_OnClick);
            Build.Button("ChallengePlayButton", panelT, "Play", panel.PlayButton_OnClick);
            Build.Button("ChallengeLeaderboardsButton", panelT, "Leaderboards", panel.ShowChallengeRaceLeaderboards);
            panel.rewardedVideoButton = Build.Button("ChallengeVideoButton", panelT, "Watch video").gameObject.AddComponent<RewardedVideoButton>();
            panel.rewardedVideoButton.onRewardedVideoEvent.AddListener(panel.OnRewardedVideoButtonEvent);
            // Exit race sits on the race HUD rather than the challenge panel, but it calls the
            // panel's handler.
            Build.Button("ChallengeExitButton", hudT, "Exit race", panel.ExitButton_OnClick);
            // The challenge array is sized from challengePositions, and raceDirections is read
            // with the same index, so it needs at least as many entries.
            cm.challenges = new Challenge[challengePositions.Length];
            for (int i = 0; i < challengePositions.Length; i++)
            {
                // Each race is a child of the manager's object, which sits at the scene origin, so
                // its local position is also its world position.
                ChallengeRace race = Build.Add<ChallengeRace>("ChallengeRace" + (i + 1), cm.transform, challengePositions[i]);
                race.type = Challenge.ChallengeType.Race;
                // The values follow from i: i = 0 gives RaceTrack1, price 100, 2 laps, direction
                // 1; i = 2 gives RaceTrack3, price 300, 4 laps, direction -1.
                race.sceneName = "RaceTrack" + (i + 1);
                race.price = 100 * (i + 1);
                race.laps = 2 + i;
                race.direction = raceDirections[i];
                race.raceHUD = hud;
                race.mapMarker = race.gameObject.AddComponent<MapMarker>();
                // The trigger sits at the race's origin, and the trigger and the race point at
                // each other.
                race.trigger = Build.Add<ChallengeTrigger>("ChallengeTrigger" + (i + 1), race.transform);
                race.trigger.challenge = race;
                BoxCollider box = race.trigger.gameObject.AddComponent<BoxCollider>();
                box.isTrigger = true;
                // The trigger area is 16 m square and 4 m tall, centered on the challenge
                // position.
                box.size = new Vector3(16f, 4f, 16f);
                cm.challenges[i] = race;
            }

            // Gold coins line x -20 and silver coins line x +20, each group with its own pickup
            // handler on Gameplay.
            g.collectableGroups = new[] { Coins("GoldCollectables", -20f, g.GoldCollectablesGroup_OnPickUp), Coins("SilverCollectables", 20f, g.SilverCollectablesGroup_OnPickUp) };
        }

        /// <summary>
        /// Adapts a parameterless action to EventTrigger's callback by dropping the event data it
        /// receives.
        /// </summary>
        static EventTrigger.Entry Trigger(EventTriggerType id, UnityEngine.Events.UnityAction action)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry { eventID = id };
            entry.callback.AddListener(data => action());
            return entry;
        }

        /// <summary>A closed spline through the points; each control point faces the next.</summary>
        static CurvySpline Spline(string name, params Vector3[] points)
        {
            CurvySpline spline = Build.Add<CurvySpline>(name);
            // Closed links the last control point back to the first.
            spline.Closed = true;
            for (int i = 0; i < points.Length; i++)
            {
                // Control points are children named NAMECP0, NAMECP1 and so on. The modulo wraps
                // the look target, so with four points CP3 faces points[0].
                Transform cp = Build.Add<CurvySplineSegment>(name + "CP" + i, spline.transform, points[i]).transform;
                cp.LookAt(points[(i + 1) % points.Length]);
            }
            return spline;
        }

        /// <summary>A barricade across the road (its area a trigger), two barriers and a sensor 40 m before it.</summary>
        static Barricade Barricade(string name, Gameplay g, Vector3 position, float yaw)
        {
            Barricade b = Build.Add<Barricade>(name, null, position);
            // The yaw turns the whole barricade, so its barriers and sensor turn with it.
            b.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
            b.gameplay = g;
            b.directionTransform = b.transform;
            BoxCollider area = b.gameObject.AddComponent<BoxCollider>();
            area.isTrigger = true;
            // The trigger area is 14 m wide, 4 m tall and 8 m deep.
            area.size = new Vector3(14f, 4f, 8f);
            b.coll = area;
            // The barriers sit at local x -4 and +4, inside the area's ±7 m half-width.
            b.objects = new[] { Build.Go(name + "BarrierL", b.transform, new Vector3(-4f, 0f, 0f)), Build.Go(name + "BarrierR", b.transform, new Vector3(4f, 0f, 0f)) };
            BarricadeSensor sensor = Build.Add<BarricadeSensor>(name + "Sensor", b.transform, new Vector3(0f, 0f, -40f));
            sensor.barricade = b;
            // The sensor's box is as wide as the area but only 4 m deep.
            sensor.gameObject.AddComponent<BoxCollider>().size = new Vector3(14f, 4f, 4f);
            return b;
        }

        static Fade FadePanel(string name, Transform canvas, string text)
        {
            RectTransform rt = Build.Panel(name, canvas);
            Build.Text(name + "Text", rt, text);
            // FadePanel and Splash build the same panel-plus-text and differ only in the component
            // they add and return.
            return rt.gameObject.AddComponent<Fade>();
        }

        static AlphaTransition Splash(string name, Transform canvas, string text)
        {
            RectTransform rt = Build.Panel(name, canvas);
            Build.Text(name + "Text", rt, text);
            return rt.gameObject.AddComponent<AlphaTransition>();
        }

        /// <summary>A coin group: three coins beside the road at x, 20 m apart.</summary>
        static CollectableGroup Coins(string name, float x, UnityEngine.Events.UnityAction<CollectableGroup, CollectableItem> onPickUp)
        {
            CollectableGroup group = Build.Add<CollectableGroup>(name);
            for (int i = 0; i < 3; i++)
            {
                // Coin i sits at z 20 + 20i, which is z 20, 40 and 60, and 1 m up.
                CollectableItem item = Build.Add<CollectableItem>(name + "Coin" + i, group.transform, new Vector3(x, 1f, 20f + 20f * i));
                SphereCollider sphere = item.gameObject.AddComponent<SphereCollider>();
                sphere.isTrigger = true;
            }
            // The group's pickup event is wired once per group, not per coin.
            group.onPickUp.AddListener(onPickUp);
            return group;
        }
    }
}

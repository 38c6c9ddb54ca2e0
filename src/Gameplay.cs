/*
 * Runs one game session of a driving game in one of several modes (challenge, thief, police,
 * multiplayer, car test). Awake picks the mode from GameScene.gameMode, hides panels and hooks
 * scene events. Start loads the city scene additively and sets up the mode: every mode except
 * multiplayer, which waits for a room join, gets a player car, and each mode's setup destroys the
 * objects only other modes use. Start then waits for the city before showing credits and panels.
 * Once gameSceneStarted is set, Update runs the mode's per-frame logic and then accrues distance,
 * time and distance-based credits. Thief mode chases the player with police through Free,
 * StartChase, Chase and EndChase; police mode has the player ram an AI thief until its health is
 * gone or it escapes sight, and credits, counts and opponent levels go to player prefs on pause or
 * when GameScene unloads.
 */
using EVP;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Utils;
using I2.Loc;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Gameplay : MonoBehaviour
{
    /// <summary>
    /// Awake replaces this inspector default with GameScene.gameMode unless that is None. Every
    /// mode switch in this class reads it, so it must not change after Awake, or OnEnable and
    /// OnDisable would pair different subscriptions.
    /// </summary>
    [Header("General")]
    public AppConst.GameMode gameMode = AppConst.GameMode.Challenge;

    public VehicleCameraController cameraController;
    public RectTransform playerCarMarker, driverCarMarker, thiefCarMarker, policeCarMarker, challengeRaceMarker;
    public RectTransform policeSirenButton;
    public Transform[] spawnPoints;
    public Text creditsText, creditsInfoText;
    public Color creditsPositiveColor, creditsNegativeColor;
    public AudioSource creditsAudio;
    public Radar radar;
    public CollectableGroup[] collectableGroups;
    public GameManager gameManager;
    public PhotonManager photonManager;
    public VehicleETCInput input;
    public Map map;
    public RectTransform allowedMaxSpeedPanel;
    public RectTransform mapPanel;
    public RectTransform gaugePanel;
    public RectTransform numbersPanel;
    public CurvySpline[] patrolCircuits;
    public Fade catchingPanel, escapingPanel;
    public Barricade[] barricades;
    public RectTransform thiefCountsPanel;
    public Text thiefCountsText;

    [Header("Thief Mode")]
    [Space(5)]
    public int policeCarsNum = 5;
    /// <summary>
    /// Speed limit for thief mode, compared directly with playerCar.controller.speed in Free; going
    /// above it while a police car can see the player arms the chase countdown.
    /// </summary>
    public float defaultAllowedMaxSpeed = 22.22f;
    /// <summary>
    /// In Chase, a catch means staying slower than catchingSpeedThreshold within catchingRadius of
    /// a police car for catchingTime seconds. restorePoliceTime is both the grace after a catch
    /// before Free checks speed again and the delay before collisions can start a new chase.
    /// </summary>
    public float catchingRadius = 15, catchingTime = 3, catchingSpeedThreshold = 8.33f, restorePoliceTime = 20, timeToReachAllowedMaxSpeed = 2;
    /// <summary>
    /// minChaseDuration is the time at the start of a chase during which the police always count as
    /// seeing the player; timeToEscape is how long the player must then stay unseen for the chase
    /// to end as an escape.
    /// </summary>
    public float minChaseDuration = 10, timeToEscape = 10;
    /// <summary>
    /// Police mode values: the thief never counts as out of sight within thiefCatchingRadius of the
    /// player, and must stay out of sight for thiefTimeToEscape seconds to escape.
    /// </summary>
    public float thiefCatchingRadius = 30, thiefTimeToEscape = 5;

    [Header("Car Test Mode")]
    [Space(5)]
    public float carTestDuration = 120;
    /// <summary>
    /// float.MaxValue means no infringement countdown is armed. Free, StartChase and EndChase reset
    /// it to this value, and RemainingToReachAllowedMaxSpeed then clamps it to the full
    /// timeToReachAllowedMaxSpeed.
    /// </summary>
    private float timeToReachAllowedMaxSpeedTimeout = float.MaxValue;
    /// <summary>
    /// Number of levels: GameSettings.GetLevel receives it, and the level panel multiplies the
    /// opponent level fraction by it.
    /// </summary>
    private int levels = 20;
    [NonSerialized]
    private float defaultPoliceMaxTireFriction = 2.5f, defaultPoliceMinTireFriction = 1;
    [NonSerialized]
    private float defaultPoliceMaxForceCurveShape = 0.99999f, defaultPoliceMinForceCurveShape = 0.5f;
    [NonSerialized]
    private int defaultPoliceStartingLevel = 3;
    [NonSerialized]
    private float defaultThiefMaxTireFriction = 2.5f, defaultThiefMinTireFriction = 1;
    [NonSerialized]
    private float defaultThiefMaxForceCurveShape = 0.99999f, defaultThiefMinForceCurveShape = 0.5f;
    [NonSerialized]
    private int defaultThiefStartingLevel = 3;

    /// <summary>
    /// Holds the prefab chosen in SetPlayerCar until SetPlayerCar replaces it with the spawned
    /// instance; everything after SetPlayerCar works on the instance.
    /// </summary>
    public Car playerCar { get; private set; }
    public ThiefModeState thiefModeState { get; private set; }

    //Metrics
    public float elapsedTime { get; private set; }
    /// <summary>
    /// Lifetime totals, loaded from player prefs in LoadMetrics and grown in CollectMetrics, so the
    /// distance credit thresholds are computed from the lifetime distance rather than the
    /// session's.
    /// </summary>
    public float totalDistance { get; private set; }
    /// <summary>
    /// Seconds spent in the current thief-mode chase; StartChase resets it and Chase compares it
    /// with minChaseDuration.
    /// </summary>
    public float currentChaseElapsedTime { get; private set; }
    public int thief_mode_chase_count { get; private set; }
    public int thief_mode_won_count { get; private set; }
    public int police_mode_chase_count { get; private set; }
    public int police_mode_won_count { get; private set; }

    #region Panels
    public AlphaTransition thiefCatchedSplashScreen, thiefEscapedSplashScreen;
    public RectTransform policeCountsPanel;
    public Text policeCountsText;
    public AlphaTransition carTestEndSplashScreen;
    #endregion

    #region Unit
    /// <summary>
    /// Set only by LoadUnit, which runs in Awake and again whenever a unit toggle turns on.
    /// </summary>
    public MathHelper.Unit unit { get; private set; }
    public string unitSpeedLabel { get; private set; }
    public string unitLengthLabel { get; private set; }
    public float unitSpeedFactor { get; private set; }
    public float unitLengthFactor { get; private set; }
    #endregion

    [Header("Police Mode")]
    [Space(5)]
    public CurvySpline mainSpline;
    public StaminiaBar thiefStaminiaBar;

    [Header("Multiplayer Mode")]
    [Space(5)]
    public ConnectionLoadingPanel connectionLoadingPanel;
    public AlphaTransition onLeftRoomSplashScreen;

    [Header("Challenge Mode")]
    [Space(5)]
    public ChallengeManager challengeManager;
    public RaceHUD raceHUD;
    public ChallengeLoadingPanel challengeLoadingPanel;

    [Header("Level Panel")]
    [Space(5)]
    public RectTransform levelPanel;
    public Text levelText;
    public Image levelUp, levelDown;

    #region Police Mode Variables
    /// <summary>
    /// Rewritten on every Free pass once the grace time is over: true while the player is over the
    /// limit and the countdown is armed.
    /// </summary>
    public bool isInInfregement { get; private set; }

    /// <summary>
    /// Derived at the end of each Chase pass: true when the police did not see the player and no
    /// catch is under way.
    /// </summary>
    public bool isEscaping { get; private set; }

    public bool isCatching { get; private set; }

    /// <summary>
    /// Set when a chase ends as Catched, and cleared by the first Free pass after
    /// restorePoliceTimeout has passed.
    /// </summary>
    public bool restoringAfterChase { get; private set; }

    /// <summary>
    /// 0 means no escape countdown is armed; otherwise it holds the Time.time at which the escape
    /// completes. Thief-mode Chase and police-mode PoliceModeUpdate both use it, and they never run
    /// in the same session.
    /// </summary>
    private float timeToEscapeTimeout;
    /// <summary>
    /// 0 means no catch hold is under way; otherwise it holds the Time.time at which the hold
    /// completes.
    /// </summary>
    private float catchingTimeout;

    private Camera currentCamera;
    private Vector3 lastPosition, deltaPosition;
    /// <summary>
    /// startTime stays 0 until the first CollectMetrics call, which reads a zero startTime with a
    /// zero lastPosition as its not-started marker. Free does nothing until restorePoliceTimeout
    /// has passed.
    /// </summary>
    private float startTime, restorePoliceTimeout;
    /// <summary>
    /// currentCredits is the stored balance read in Start. creditsAccum gathers this session's
    /// changes until SavePlayerPrefs folds them in, and the credits text always shows their sum.
    /// </summary>
    private int currentCredits, creditsAccum;

    /// <summary>
    /// Each field is non-null while its coroutine runs. The callers check them so only one of each
    /// runs at a time, and EndChase stops both.
    /// </summary>
    private Coroutine chaseCoroutine, startChaseCoroutine;
    private System.Collections.Generic.List<Car> policeCars;
    /// <summary>
    /// The police car whose siren was last left playing; FindClosestSirenAndMuteOthers changes
    /// sirens only when the nearest car is a different one.
    /// </summary>
    private Car lastClosestPolice;

    /// <summary>
    /// Time.time at which car test mode ends, set in CarTestModeStart.
    /// </summary>
    private float testTimeout;
    #endregion

    #region Thief Mode Variables
    public enum MarkerType
    {
        Thief,
        Police,
        Driver,
        Player
    }

    public enum ThiefModeState
    {
        Free,
        Chase
    }

    public enum ThiefModeResult
    {
        Escape,
        Catched
    }

    /// <summary>
    /// The last chase result for each mode, read from and written to player prefs under the keys
    /// policeGameLevel and thiefGameLevel.
    /// </summary>
    private GameSettings.GameLevel policeGameLevel;
    private Car thiefCar;
    private Collider[] thiefColliders;
    private GameSettings.GameLevel thiefGameLevel;
    /// <summary>
    /// Opponent strength for the active mode as returned by GameSettings.GetLevel. It sets credit
    /// bonuses, the barricade activation ratio and the level panel, and is recomputed after each
    /// finished chase.
    /// </summary>
    private float opponentLevel;
    private float opponentTireFriction, opponentForceCurveShape;
    /// <summary>
    /// Spawn point chosen by SpawnPlayerCar; SetPoliceCars avoids placing a police car on a control
    /// point that is this same transform.
    /// </summary>
    private Transform playerCarSpawnTransform;
    /// <summary>
    /// Both are 0 until CollectMetrics first sets them. After that they hold the next total
    /// distance at which the 10 km and 100 m credits are paid.
    /// </summary>
    private float next10000m, next100m;
    /// <summary>
    /// Credits paid per 100 m, derived in Awake from the 10 km award.
    /// </summary>
    private int creditsBy100m;
    /// <summary>
    /// Set by OnCityAdditiveSceneLoaded; Start waits for it before reading credits and showing
    /// panels.
    /// </summary>
    private bool citySceneLoaded;
    /// <summary>
    /// Keeps Update idle until Start has finished, so no mode logic or metrics run during loading.
    /// </summary>
    private bool gameSceneStarted;
    private bool savedPlayerPrefs;
    #endregion

    #region Car Test Mode Variables

    #endregion

    #region MonoBehaviour

    private void Awake()
    {
        // A GameScene.gameMode of None leaves the inspector default in place.
        if (GameScene.gameMode != AppConst.GameMode.None)
            gameMode = GameScene.gameMode;

        // LoadMetrics must run before InitCountsPanel, which writes the loaded won and chase
        // counts into the counts text.
        LoadMetrics();
        LoadUnit();
        InitCountsPanel();

        GameObjectHelper.Activate(numbersPanel, true);

        GameObjectHelper.Activate(catchingPanel, false);
        GameObjectHelper.Activate(escapingPanel, false);

        thiefCatchedSplashScreen.Hide(true);
        thiefEscapedSplashScreen.Hide(true);
        carTestEndSplashScreen.Hide(true);
        onLeftRoomSplashScreen.Hide(true);
        connectionLoadingPanel.Hide();
        challengeLoadingPanel.Close();

        GameObjectHelper.Activate(creditsInfoText, false);

        GameObjectHelper.Activate(raceHUD, false);

        if (thiefStaminiaBar != null)
            thiefStaminiaBar.gameObject.SetActive(false);

        radar.Hide();

        // Outside multiplayer, the PhotonManager component found in the scene is destroyed; only
        // multiplayer code uses the photonManager field afterwards.
        if (gameMode != AppConst.GameMode.Multiplayer)
        {
            var localPhotonManager = GameObject.FindObjectOfType<PhotonManager>();
            Destroy(localPhotonManager);
        }

        if (gameMode != AppConst.GameMode.Challenge)
            GameObjectHelper.Activate(challengeManager, false);
        else
            GameObjectHelper.Activate(challengeManager, true);

        // A hundredth of the 10 km award, rounded down. With creditsByEach10Km at 1000 this gives
        // 10, so a hundred 100 m steps add up to the 10 km amount; at 150 it gives 1 and the
        // remainder is lost.
        creditsBy100m = Mathf.FloorToInt(GameSettings.creditsByEach10Km / 100f);

        LoadingPanel.Show(1f);

        // Start loads the city additively, and this handler sets citySceneLoaded, which Start
        // waits for. The unload handler saves player prefs when GameScene goes away.
        SceneManager.sceneLoaded += OnCityAdditiveSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnloaded;
    }

    /// <summary>
    /// Reacts only to the additive load of the city scene and then unsubscribes, so later scene
    /// loads are ignored. In multiplayer the connection starts here, and the rest of multiplayer
    /// setup waits for OnLocalJoinedRoom.
    /// </summary>
    private void OnCityAdditiveSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == AppConst.citySceneName && mode == LoadSceneMode.Additive)
        {
            if (gameMode == AppConst.GameMode.Multiplayer)
            {
                connectionLoadingPanel.Show(0f);
                photonManager.Connect();
            }
            SceneManager.sceneLoaded -= OnCityAdditiveSceneLoaded;
            citySceneLoaded = true;
        }
    }

    /// <summary>
    /// Saves once when GameScene itself unloads, for instance when OnLeftRoomSplashScreen_TryAgain
    /// reloads it, and then removes itself.
    /// </summary>
    private void OnSceneUnloaded(Scene scene)
    {
        if (scene.name == GameScene.SCENE_NAME)
        {
            SavePlayerPrefs();
            SceneManager.sceneUnloaded -= OnSceneUnloaded;
        }
    }

    /// <summary>
    /// Subscribes only the splash and network events that the current mode uses. Thief mode's
    /// police collision handlers are attached in SetPoliceCars instead, and OnDisable must mirror
    /// this switch.
    /// </summary>
    private void OnEnable()
    {
        switch (gameMode)
        {
            case AppConst.GameMode.Thief: break;
            case AppConst.GameMode.Police:
                thiefCatchedSplashScreen.onAlphaFinish += CatchingThiefSplashScreen_OnAlphaFinish;
                thiefEscapedSplashScreen.onAlphaFinish += EscapingThiefSplashScreen_OnAlphaFinish;
                break;
            case AppConst.GameMode.Multiplayer:
                photonManager.onLocalJoinedRoom += OnLocalJoinedRoom;
                photonManager.onLocalLeftRoom += OnLocalLeftRoom;
                break;
            case AppConst.GameMode.CarTest:
                carTestEndSplashScreen.onAlphaFinish += CarTestEndSplashScreen_OnAlphaFinish;
                break;
        }
    }

    /// <summary>
    /// Undoes OnEnable for each mode. In thief mode it also detaches the collision handler from
    /// every police car, and a null policeCars (before SetPoliceCars has run) is skipped.
    /// </summary>
    private void OnDisable()
    {
        switch (gameMode)
        {
            case AppConst.GameMode.Thief:
                if (policeCars != null)
                {
                    foreach (var policeCar in policeCars)
                    {
                        policeCar.onCollisionEnter -= PoliceCar_OnCollisionEnter;
                    }
                }
                break;
            case AppConst.GameMode.Police:
                thiefCatchedSplashScreen.onAlphaFinish -= CatchingThiefSplashScreen_OnAlphaFinish;
                thiefEscapedSplashScreen.onAlphaFinish -= EscapingThiefSplashScreen_OnAlphaFinish;
                break;
            case AppConst.GameMode.Multiplayer:
                photonManager.onLocalJoinedRoom -= OnLocalJoinedRoom;
                photonManager.onLocalLeftRoom -= OnLocalLeftRoom;
                break;
            case AppConst.GameMode.CarTest:
                carTestEndSplashScreen.onAlphaFinish -= CarTestEndSplashScreen_OnAlphaFinish;
                break;
        }
    }

    /// <summary>
    /// Runs as a coroutine, so the per-mode setup happens at once while the city scene loads.
    /// Multiplayer skips SetPlayerCar here because its car is only created after a room is joined.
    /// </summary>
    private IEnumerator Start()
    {
        GAManager.LogScreen("screen_game_{0}", gameMode);

        // LoadScene returns immediately and the city loads on a later frame; the WaitUntil below
        // holds until OnCityAdditiveSceneLoaded reports the load.
        SceneManager.LoadScene(AppConst.citySceneName, LoadSceneMode.Additive);

        switch (gameMode)
        {
            case AppConst.GameMode.Challenge:
                SetPlayerCar();
                ChallengeModeStart();
                break;
            case AppConst.GameMode.Thief:
                SetPlayerCar();
                ThiefModeStart();
                break;
            case AppConst.GameMode.Police:
                SetPlayerCar();
                PoliceModeStart();
                break;
            case AppConst.GameMode.Multiplayer: break;
            case AppConst.GameMode.CarTest:
                SetPlayerCar();
                CarTestModeStart();
                break;
        }

        input.SetSteeringMode(PlayerPrefsObject.steeringMode());
        Resources.UnloadUnusedAssets();

        yield return new WaitUntil(() => citySceneLoaded);

        // Credits are read only once the city is in, and resetting creditsAccum starts this
        // session's tally from the stored balance.
        currentCredits = PlayerPrefsObject.credits();
        creditsAccum = 0;
        creditsText.text = currentCredits.ToString("N0", LocalizationHelper.cultureInfo);

        // Single-frame yields spread the panel activations over separate frames before the final
        // half-second wait.
        yield return null;

        GameObjectHelper.Activate(mapPanel, PlayerPrefsObject.enableMap());

        yield return null;

        GameObjectHelper.Activate(gaugePanel, PlayerPrefsObject.enableGauge());
        yield return new WaitForSeconds(0.5f);

        LoadingPanel.Hide();
        // From here on, Update runs the mode logic and the metrics.
        gameSceneStarted = true;
    }


    /// <summary>
    /// Runs the mode logic first and then the metrics on each frame. When there is no player car
    /// (multiplayer before a join, or after SetPlayerCar has sent the player to the menu), nothing
    /// runs.
    /// </summary>
    private void Update()
    {
        if (!gameSceneStarted) return;
        if (playerCar == null) return;

        switch (gameMode)
        {
            case AppConst.GameMode.Thief:
                ThiefModeUpdate();
                break;
            case AppConst.GameMode.Police:
                PoliceModeUpdate();
                break;
            case AppConst.GameMode.Multiplayer:
                MultiplayerModeUpdate();
                break;
            case AppConst.GameMode.CarTest:
                CarTestModeUpdate();
                break;
            case AppConst.GameMode.Challenge:
                ChallengeModeUpdate();
                break;
        }

        CollectMetrics();
    }

    /// <summary>
    /// A pause writes all session state at once, without waiting for GameScene to unload.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused)
            SavePlayerPrefs();
        else
            savedPlayerPrefs = false;
    }
    #endregion

    #region Challenge Mode
    /// <summary>
    /// Removes the objects challenge mode never uses, namely patrol circuits, police-mode splash
    /// screens, thief UI, the multiplayer splash, the speed panel and the barricades, then hands
    /// control to challengeManager. challengeManager.challenges needs at least one entry, because
    /// the first one sets up the level panel.
    /// </summary>
    private void ChallengeModeStart()
    {
        if (carTestEndSplashScreen != null)
            Destroy(carTestEndSplashScreen.gameObject);

        if (catchingPanel != null)
            Destroy(catchingPanel.gameObject);
        if (escapingPanel != null)
            Destroy(escapingPanel.gameObject);

        if (patrolCircuits != null)
        {
            foreach (var circuit in patrolCircuits)
            {
                Destroy(circuit.gameObject);
            }
            patrolCircuits = null;
        }

        if (thiefCatchedSplashScreen != null)
            Destroy(thiefCatchedSplashScreen.gameObject);
        if (thiefEscapedSplashScreen != null)
            Destroy(thiefEscapedSplashScreen.gameObject);

        if (thiefStaminiaBar != null)
            Destroy(thiefStaminiaBar.gameObject);

        if (mainSpline != null)
            Destroy(mainSpline.gameObject);

        if (onLeftRoomSplashScreen != null)
            Destroy(onLeftRoomSplashScreen.gameObject);

        if (allowedMaxSpeedPanel != null)
            Destroy(allowedMaxSpeedPanel.gameObject);

        DestroyBarricades();

        challengeManager.Init(this);
        challengeManager.challenges[0].SetGameplayLevelPanel();
    }

    private void ChallengeModeUpdate()
    {
    }
    #endregion

    #region Car Test Mode

    /// <summary>
    /// Applies the same clean-up for car test mode, which also drops the challenge objects and the
    /// level panel, then arms the test timer. With carTestDuration 120 and a start at Time.time 35,
    /// the test ends after Time.time 155.
    /// </summary>
    private void CarTestModeStart()
    {
        if (catchingPanel != null)
            Destroy(catchingPanel.gameObject);
        if (escapingPanel != null)
            Destroy(escapingPanel.gameObject);

        if (patrolCircuits != null)
        {
            foreach (var circuit in patrolCircuits)
            {
                Destroy(circuit.gameObject);
            }
            patrolCircuits = null;
        }

        if (thiefCatchedSplashScreen != null)
            Destroy(thiefCatchedSplashScreen.gameObject);
        if (thiefEscapedSplashScreen != null)
            Destroy(thiefEscapedSplashScreen.gameObject);

        if (thiefStaminiaBar != null)
            Destroy(thiefStaminiaBar.gameObject);

        if (mainSpline != null)
            Destroy(mainSpline.gameObject);

        if (onLeftRoomSplashScreen != null)
            Destroy(onLeftRoomSplashScreen.gameObject);

        if (challengeManager != null)
            Destroy(challengeManager.gameObject);
        if (raceHUD != null)
            Destroy(raceHUD.gameObject);
        if (challengeLoadingPanel != null)
            Destroy(challengeLoadingPanel.gameObject);

        if (allowedMaxSpeedPanel != null)
            Destroy(allowedMaxSpeedPanel.gameObject);

        GameObjectHelper.Activate(levelPanel, false);

        DestroyBarricades();

        testTimeout = Time.time + carTestDuration;
    }

    /// <summary>
    /// Calls Show on every frame after the timeout. The exit itself comes through
    /// CarTestEndSplashScreen_OnAlphaFinish, subscribed in OnEnable, which exits 2 s after the
    /// splash finishes.
    /// </summary>
    private void CarTestModeUpdate()
    {
        if (Time.time > testTimeout)
            carTestEndSplashScreen.Show();
    }

    #endregion

    #region Thief Mode

    /// <summary>
    /// Thief mode keeps catchingPanel, escapingPanel, patrol circuits and the speed panel. It only
    /// deactivates the barricades, because StartChase switches them on during a chase. Police cars
    /// come last, since they need playerCar and playerCarSpawnTransform from SetPlayerCar.
    /// </summary>
    private void ThiefModeStart()
    {
        if (thiefCatchedSplashScreen != null)
            Destroy(thiefCatchedSplashScreen.gameObject);
        if (thiefEscapedSplashScreen != null)
            Destroy(thiefEscapedSplashScreen.gameObject);
        if(carTestEndSplashScreen !=null)
            Destroy(carTestEndSplashScreen.gameObject);
        if (thiefStaminiaBar != null)
            Destroy(thiefStaminiaBar.gameObject);
        if (mainSpline != null)
            Destroy(mainSpline.gameObject);
        if (onLeftRoomSplashScreen != null)
            Destroy(onLeftRoomSplashScreen.gameObject);
        if (challengeManager != null)
            Destroy(challengeManager.gameObject);
        if (raceHUD != null)
            Destroy(raceHUD.gameObject);
        if (challengeLoadingPanel != null)
            Destroy(challengeLoadingPanel.gameObject);

        ActivateBarricades(false);

        SetPoliceCars();
    }

    /// <summary>
    /// While Free, the check for a new chase runs every frame. During a chase, one Chase coroutine
    /// runs at a time over several frames and clears chaseCoroutine when it is done, so the next
    /// Update starts the next pass.
    /// </summary>
    private void ThiefModeUpdate()
    {
        if (thiefModeState == ThiefModeState.Free)
        {
            Free();
        }
        else if (thiefModeState == ThiefModeState.Chase)
        {
            if (chaseCoroutine == null)
                chaseCoroutine = StartCoroutine(Chase());
        }
    }
    #endregion

    #region Police Mode

    /// <summary>
    /// Police mode keeps the thief splash screens, the stamina bar and mainSpline, which
    /// SetThiefCar uses as the AI thief's route.
    /// </summary>
    private void PoliceModeStart()
    {
        if (catchingPanel != null)
            Destroy(catchingPanel.gameObject);
        if (carTestEndSplashScreen != null)
            Destroy(carTestEndSplashScreen.gameObject);
        if (escapingPanel != null)
            Destroy(escapingPanel.gameObject);

        if (patrolCircuits != null)
        {
            foreach (var circuit in patrolCircuits)
            {
                Destroy(circuit.gameObject);
            }
            patrolCircuits = null;
        }

        if (onLeftRoomSplashScreen != null)
            Destroy(onLeftRoomSplashScreen.gameObject);
        if (challengeManager != null)
            Destroy(challengeManager.gameObject);
        if (raceHUD != null)
            Destroy(raceHUD.gameObject);
        if (challengeLoadingPanel != null)
            Destroy(challengeLoadingPanel.gameObject);

        if (allowedMaxSpeedPanel != null)
            Destroy(allowedMaxSpeedPanel.gameObject);

        DestroyBarricades();

        SetThiefCar();

        radar.Hide();

        // The stamina bar stays hidden until the player first hits the thief, in
        // ThiefCar_OnCollision.
        thiefStaminiaBar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs only while the thief is escaping. The thief is out of sight when it is farther than
    /// thiefCatchingRadius and no clear line runs from 2.5 above the player to the thief's mid
    /// height. The first unseen frame arms the countdown, any seen frame disarms it, and staying
    /// unseen ends the chase: unseen at t=40 with thiefTimeToEscape 5 arms 45, and the escape fires
    /// on the first unseen frame after 45.
    /// </summary>
    private void PoliceModeUpdate()
    {
        if (thiefCar.thiefAI.thiefState == VehicleThiefAI.State.Escaping)
        {
            bool outOfSight;

            if (!MathHelper.IsInRadius(thiefCar.transform.position, playerCar.transform.position, thiefCatchingRadius))
            {
                RaycastHit hit;
                Ray ray = new Ray();
                ray.origin = playerCar.transform.position + Vector3.up * 2.5f;
                // direction keeps its length, so the raycast stops at the thief and anything
                // behind it does not count.
                Vector3 direction = thiefCar.transform.position + Vector3.up * thiefCar.thiefAI.height * 0.5f - ray.origin;
                ray.direction = direction.normalized;
                bool blocked = false;
                if (Physics.Raycast(ray, out hit, direction.magnitude, LayerMask.GetMask("Vehicle", "Building")))
                {
                    foreach (var collider in thiefColliders)
                    {
                        // blocked is set when the first hit is one of the thief's own colliders,
                        // so outOfSight is true only when the ray hits something else first or
                        // nothing at all.
                        if (collider == hit.collider)
                        {
                            blocked = true;
                            break;
                        }
                    }
                }

                outOfSight = !blocked;
            }
            else
                outOfSight = false;

            if (outOfSight)
            {
                if (timeToEscapeTimeout == 0)
                {
                    timeToEscapeTimeout = Time.time + thiefTimeToEscape;
                }
                else if (Time.time > timeToEscapeTimeout)
                {
                    EndThiefChase();
                }
            }
            else
            {
                timeToEscapeTimeout = 0;
            }
        }
    }

    #endregion

    #region Multiplayer Mode
    /// <summary>
    /// Called from OnLocalJoinedRoom after SetPlayerCar, so playerCar is already the network
    /// instance. It removes everything the other modes use and shows the radar.
    /// </summary>
    private void MultiplayerModeStart()
    {
        if (catchingPanel != null)
            Destroy(catchingPanel.gameObject);
        if (carTestEndSplashScreen != null)
            Destroy(carTestEndSplashScreen.gameObject);
        if (escapingPanel != null)
            Destroy(escapingPanel.gameObject);

        if (patrolCircuits != null)
        {
            foreach (var circuit in patrolCircuits)
            {
                Destroy(circuit.gameObject);
            }
            patrolCircuits = null;
        }

        if (thiefCatchedSplashScreen != null)
            Destroy(thiefCatchedSplashScreen.gameObject);
        if (thiefEscapedSplashScreen != null)
            Destroy(thiefEscapedSplashScreen.gameObject);

        if (thiefStaminiaBar != null)
            Destroy(thiefStaminiaBar.gameObject);

        if (challengeManager != null)
            Destroy(challengeManager.gameObject);
        if (raceHUD != null)
            Destroy(raceHUD.gameObject);
        if (challengeLoadingPanel != null)
            Destroy(challengeLoadingPanel.gameObject);

        if (allowedMaxSpeedPanel != null)
            Destroy(allowedMaxSpeedPanel.gameObject);

        DestroyBarricades();

        GameObjectHelper.Activate(levelPanel, false);

        // If the car carries the network test AI, the AI is set to follow mainSpline but left
        // disabled until SwitchTestNetwork turns it on; otherwise mainSpline has no use and is
        // destroyed.
        if (playerCar.ntTestAI != null)
        {
            playerCar.ntTestAI.enabled = false;
            playerCar.ntTestAI.target = playerCar.transform;
            playerCar.ntTestAI.spline = mainSpline; 
            playerCar.ntTestAI.ntTestState = VehicleNetworkTestAI.State.FollowSpline;
        }
        else
        {
            if (mainSpline != null)
                Destroy(mainSpline.gameObject);
        }

        radar.Show();

    }

    private void MultiplayerModeUpdate()
    {
    }
    #endregion

    #region Mode Settings
    /// <summary>
    /// Chooses a car by mode (civil for thief, police for police, the test setting or the selected
    /// car otherwise), spawns it, and wires camera, input, driving aids, map marker and
    /// collectables to it. A missing car sends the player back to the menu. Only a prefab is
    /// instantiated, but SpawnPlayerCar runs in every case because SetPoliceCars needs the spawn
    /// transform it stores.
    /// </summary>
    private void SetPlayerCar()
    {
        if (playerCar == null)
        {
            if (gameMode == AppConst.GameMode.Thief)
            {
                playerCar = GameSettings.GetSelectedCivilCarPrefab();
                if (playerCar != null)
                    PlayerPrefsObject.selectedCar(playerCar.name);
            }
            else if (gameMode == AppConst.GameMode.Police)
            {
                playerCar = GameSettings.GetSelectedPoliceCarPrefab();
                if (playerCar != null)
                    PlayerPrefsObject.selectedCar(playerCar.name);
            }
            else if (gameMode == AppConst.GameMode.CarTest)
            {
                if (GameScene.testCarSetting != null)
                    playerCar = GameSettings.GetCarPrefab(GameScene.testCarSetting.name);
                else
                    playerCar = GameSettings.GetSelectedCarPrefab();
            }
            else
                playerCar = GameSettings.GetSelectedCarPrefab();
        }

        if (playerCar == null)
        {
            MenuScene.LoadScene(false, true);
            return;
        }

        Vector3 position;
        Quaternion rotation;
        SpawnPlayerCar(out position, out rotation);

        // Outside multiplayer, the network test AI and the Photon components are stripped from the
        // local instance.
        if (GameObjectHelper.IsPrefab(playerCar))
        {
            if (gameMode == AppConst.GameMode.Multiplayer)
            {
                playerCar = Car.InstantiateNetworkCar(playerCar, Car.Mode.Player, position, rotation);
            }
            else
            {
                playerCar = Car.InstantiateCar(playerCar, Car.Mode.Player, position, rotation);
                var test = playerCar.GetComponent<VehicleNetworkTestAI>();
                if (test != null)
                    Destroy(test);
                if(playerCar.carPhotonViewManager != null)
                    Destroy(playerCar.carPhotonViewManager);
                if (playerCar.photonView)
                    Destroy(playerCar.photonView);
            }
           
            playerCar.name = string.Format("PlayerCar_{0}", playerCar.name);
        }

        // Reached only when instantiation gave null, since a null prefab already returned above.
        if (playerCar == null)
            throw new Exception("playerCar == null");

        if (policeSirenButton != null)
            policeSirenButton.gameObject.SetActive(playerCar.isPoliceCar);

        // The map marker follows the role: a thief marker in thief mode, a police marker in police
        // mode, and the player marker otherwise.
        if (gameMode == AppConst.GameMode.Thief)
            AddMapMarker(playerCar, MarkerType.Thief);
        else if (gameMode == AppConst.GameMode.Police)
            AddMapMarker(playerCar, MarkerType.Police);
        else
            AddMapMarker(playerCar, MarkerType.Player);

        input.SetTarget(playerCar.controller);
        input.onCameraChanged.AddListener(playerCar.OnCameraChanged);
        input.onRearViewPress.AddListener(playerCar.RearViewCamera);
        input.onRearViewUp.AddListener(playerCar.RestoreCurrentCamera);

        playerCar.input = input;

        // Applies the camera controller's current mode to the new car before pointing the camera
        // at it and resetting the camera.
        playerCar.OnCameraChanged(cameraController.mode);
        cameraController.target = playerCar.transform;
        cameraController.ResetCamera();

        SetPlayerCarAids();

        foreach (var collectableGroup in collectableGroups)
        {
            collectableGroup.collector = playerCar.transform;
        }
    }

    /// <summary>
    /// Loads the last police result, derives the opponent level and tuning from it, and spawns
    /// policeCarsNum police cars of random allowed classes. Circuits are handed out in turn: 5 cars
    /// on 3 circuits get circuits 0, 1, 2, 0, 1. patrolCircuits must not be empty, and at least one
    /// police car setting must match, since Random.Range(0, 0) gives index 0. With no stored
    /// result, the default is a GameLevel with won set.
    /// </summary>
    private void SetPoliceCars()
    {
        policeGameLevel = PlayerPrefsHelper.GetObject("policeGameLevel", new GameSettings.GameLevel { won = true });
        GameSettings.GetLevel(policeGameLevel, levels, defaultPoliceStartingLevel, defaultPoliceMinTireFriction, defaultPoliceMaxTireFriction, defaultPoliceMinForceCurveShape, defaultPoliceMaxForceCurveShape, out opponentLevel, out opponentTireFriction, out opponentForceCurveShape);

        Car.CarClass[] availableCarClasses = GameSettings.GetAllowedCarClasses(playerCar.carClass, opponentLevel);

        policeCars = new System.Collections.Generic.List<Car>();

        GameSettings.CarGameSetting[] carGameSettings = GameSettings.GetCarSettings().Where(cs => cs.isPoliceCar && availableCarClasses.Contains(cs.carClass)).ToArray();
        GameSettings.CarGameSetting carGameSetting = null;
        Car policeCar = null;
        CurvySpline spline;
        CurvySplineSegment segment;
        int index = 0;
        for (int i = 0; i < policeCarsNum; i++)
        {
            spline = patrolCircuits[index];

            // Draws at most 20 random control points to avoid the one that is the player's spawn
            // transform; after 20 draws the last one is used even if it matches.
            int count = 0;
            do
            {
                segment = CurvySplineHelper.RandomControlPoint(spline);
                count++;
            } while (playerCarSpawnTransform == segment.transform && count < 20);

            MathHelper.SeedRandom();
            carGameSetting = carGameSettings[UnityEngine.Random.Range(0, carGameSettings.Length)];
            // Placed at the control point's ground position raised by 0.4, facing along the
            // control point's rotation.
            policeCar = Car.InstantiateCar(GameSettings.GetCarPrefab(carGameSetting.name), Car.Mode.Police,
                    segment.transform.position.YZero() + Vector3.up * 0.4f, segment.transform.rotation);
            policeCar.name = string.Format("AI_{0}_#{1:D2}", policeCar.name, i);

            policeCar.policeAI.patrolCircuit = spline;
            policeCar.policeAI.target = playerCar.transform;
            policeCar.policeAI.policeState = VehiclePoliceAI.State.Patrol;
            policeCar.policeAI.StartAI();
            // A hit from the player while Free starts a chase. StartChase detaches this handler
            // and EndChase reattaches it after restorePoliceTime.
            policeCar.onCollisionEnter += PoliceCar_OnCollisionEnter;

            AddMapMarker(policeCar, MarkerType.Police);

            policeCars.Add(policeCar);
            index++;
            if (index >= patrolCircuits.Length)
            {
                index = 0;
            }
        }

        // Tuning, barricade ratio and level panel all follow the level derived above.
        SetPoliceCarsLevel(opponentTireFriction, opponentForceCurveShape);
        SetActivationRatioBarricade(opponentLevel);
        SetLevelPanel(opponentLevel, policeGameLevel.won);
    }

    /// <summary>
    /// Replaces any previous thief with a new one of a random allowed non-police class, at a random
    /// point on mainSpline, tuned from the last stored thief result. It starts in FindPolice and
    /// switches to Escaping on its first collision enter. Its colliders are cached for the sight
    /// ray in PoliceModeUpdate.
    /// </summary>
    private void SetThiefCar()
    {
        if (thiefCar != null)
            Destroy(thiefCar.gameObject);

        thiefGameLevel = PlayerPrefsHelper.GetObject("thiefGameLevel", new GameSettings.GameLevel { won = true });
        GameSettings.GetLevel(thiefGameLevel, levels, defaultThiefStartingLevel, defaultThiefMinTireFriction, defaultThiefMaxTireFriction, defaultThiefMinForceCurveShape, defaultThiefMaxForceCurveShape, out opponentLevel, out opponentTireFriction, out opponentForceCurveShape);

        Car.CarClass[] availableCarClasses = GameSettings.GetAllowedCarClasses(playerCar.carClass, opponentLevel);

        GameSettings.CarGameSetting[] carGameSettings = GameSettings.GetCarSettings().Where(cs => !cs.isPoliceCar && availableCarClasses.Contains(cs.carClass)).ToArray();

        MathHelper.SeedRandom();
        GameSettings.CarGameSetting carGameSetting = carGameSettings[UnityEngine.Random.Range(0, carGameSettings.Length)];
        CurvySplineSegment segment = CurvySplineHelper.RandomControlPoint(mainSpline);
        VehicleThiefAI.State thiefState = VehicleThiefAI.State.FindPolice;

        thiefCar = Car.InstantiateCar(GameSettings.GetCarPrefab(carGameSetting.name), Car.Mode.Thief,
            segment.transform.position.YZero() + Vector3.up * 0.4f, segment.transform.rotation);
        thiefCar.name = string.Format("AI_{0}", thiefCar.name);

        thiefCar.thiefAI.target = playerCar.transform;
        thiefCar.thiefAI.spline = mainSpline;
        thiefCar.thiefAI.SetThiefState(thiefState);
        thiefCar.thiefAI.StartAI();

        AddMapMarker(thiefCar, MarkerType.Thief);

        thiefCar.thiefAI.onCollision += ThiefCar_OnCollision;
        radar.AddMarker(thiefCar.transform);

        thiefColliders = thiefCar.GetComponentsInChildren<Collider>();

        thiefCar.thiefAI.antiRoll = 0.3f;
        thiefCar.thiefAI.tireFriction = opponentTireFriction;
        thiefCar.thiefAI.forceCurveShape = opponentForceCurveShape;

        SetLevelPanel(opponentLevel, thiefGameLevel.won);
    }

    /// <summary>
    /// Picks a random spawn point and keeps only its x and z, with y fixed at 0.4. Only the yaw of
    /// its rotation is kept: a spawn rotated (5, 90, 2) in Euler angles gives (0, 90, 0).
    /// </summary>
    private void SpawnPlayerCar(out Vector3 position, out Quaternion rotation)
    {
        MathHelper.SeedRandom();
        playerCarSpawnTransform = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
        position = Vector3.zero;
        position.x = playerCarSpawnTransform.position.x;
        position.y = 0.4f;
        position.z = playerCarSpawnTransform.position.z;
        Vector3 euler = playerCarSpawnTransform.rotation.eulerAngles;
        euler.x = 0;
        euler.z = 0;
        rotation = Quaternion.Euler(euler);
    }

    #endregion

    #region Thief Mode Methods

    /// <summary>
    /// Returns while the post-catch grace lasts. Above the speed limit, the first police car found
    /// to see the player arms the countdown, and after that every frame over the limit keeps it
    /// running even without sight; a frame at or under the limit disarms it. Seen speeding at t=10
    /// with timeToReachAllowedMaxSpeed 2 arms 12, and staying over the limit past 12 starts the
    /// chase.
    /// </summary>
    private void Free()
    {
        if (Time.time < restorePoliceTimeout)
            return;

        if (restoringAfterChase)
        {
            restoringAfterChase = false;
        }

        bool inInfringement = false;
        if (playerCar.controller.speed > defaultAllowedMaxSpeed)
        {
            if (timeToReachAllowedMaxSpeedTimeout == float.MaxValue)
            {
                foreach (var policeCar in policeCars)
                {
                    if (policeCar.policeAI.CanSeeTarget())
                    {
                        if (timeToReachAllowedMaxSpeedTimeout == float.MaxValue)
                            timeToReachAllowedMaxSpeedTimeout = Time.time + timeToReachAllowedMaxSpeed;
                        inInfringement = true;
                        break;
                    }
                }
            }
            else
            {
                inInfringement = true;
            }
        }

        if (!inInfringement)
            timeToReachAllowedMaxSpeedTimeout = float.MaxValue;

        isInInfregement = inInfringement;

        if (Time.time > timeToReachAllowedMaxSpeedTimeout)
        {
            if (startChaseCoroutine == null)
                startChaseCoroutine = StartCoroutine(StartChase());
        }
    }

    /// <summary>
    /// One pass of the chase check, spread over several frames by its yields. While
    /// currentChaseElapsedTime is under minChaseDuration the police count as seeing the player.
    /// After that, they see the player if any police car can, or if the player is inside a shown
    /// barricade. Unseen passes arm and then run out the escape countdown, and seen passes disarm
    /// it.
    /// </summary>
    private IEnumerator Chase()
    {
        FindClosestSirenAndMuteOthers();

        yield return null;

        bool policeCanSee = false;

        if (currentChaseElapsedTime < minChaseDuration)
        {
            policeCanSee = true;
        }
        else
        {
            for (int i = 0; i < policeCars.Count; i++)
            {
                if (policeCars[i].policeAI.CanSeeTarget())
                {
                    policeCanSee = true;
                    break;
                }
            }
            yield return null;

            if (!policeCanSee)
            {
                for (int i = 0; i < barricades.Length; i++)
                {
                    if (barricades[i].isShown && barricades[i].Contains(playerCar.transform.position))
                    {
                        policeCanSee = true;
                        break;
                    }
                }
                yield return null;
            }

            if (!policeCanSee)
            {
                if (timeToEscapeTimeout == 0)
                {
                    timeToEscapeTimeout = Time.time + timeToEscape;
                }
                if (Time.time > timeToEscapeTimeout)
                {
                    catchingTimeout = 0;
                    EndChase(ThiefModeResult.Escape);
                    escapingPanel.FadeIn(true);
                }
            }
            else
                timeToEscapeTimeout = 0;
        }

        // A catch needs the player under catchingSpeedThreshold and either within catchingRadius
        // of a police car or inside a shown barricade, and each pass that fails resets the hold.
        // If the hold starts at t=50 with catchingTime 3, the chase ends as Catched on the first
        // qualifying pass after t=53.
        isCatching = false;
        if (playerCar.controller.speed < catchingSpeedThreshold)
        {
            for (int i = 0; i < policeCars.Count; i++)
            {
                if (MathHelper.IsInRadius(policeCars[i].transform.position, playerCar.transform.position, catchingRadius))
                {
                    isCatching = true;
                    break;
                }
            }
            yield return null;
            if (!isCatching)
            {
                for (int i = 0; i < barricades.Length; i++)
                {
                    if (barricades[i].isShown && barricades[i].Contains(playerCar.transform.position))
                    {
                        isCatching = true;
                        break;
                    }
                }
                yield return null;
            }
        }

        if (isCatching)
        {
            if (catchingTimeout == 0)
            {
                catchingTimeout = Time.time + catchingTime;
            }
            if (Time.time > catchingTimeout)
            {
                isCatching = false; 
                catchingTimeout = 0;
                // Being held ends as Catched, which starts the restorePoliceTime grace.
                EndChase(ThiefModeResult.Catched);
                catchingPanel.FadeIn(true);
            }
        }
        else
        {
            isCatching = false;
            catchingTimeout = 0;
        }

        // Clearing chaseCoroutine lets ThiefModeUpdate start the next pass.
        isEscaping = !policeCanSee && !isCatching;
        chaseCoroutine = null;
    }

    /// <summary>
    /// Switches to Chase first, so Chase passes begin while this coroutine is still working through
    /// the police cars, two frames per car, starting each car's chase, siren and lights. The
    /// collision handlers are removed so contact during the chase cannot restart it, and the
    /// barricades go up once every car has been started.
    /// </summary>
    private IEnumerator StartChase()
    {
        thiefModeState = ThiefModeState.Chase;
        timeToReachAllowedMaxSpeedTimeout = float.MaxValue;
        timeToEscapeTimeout = 0;

        foreach (var policeCar in policeCars)
        {
            policeCar.onCollisionEnter -= PoliceCar_OnCollisionEnter;
        }

        currentChaseElapsedTime = 0;

        foreach (var police in policeCars)
        {
            police.policeAI.StartChase();
            yield return null;
            police.PlayPoliceSiren();
            police.TurnOnPoliceLights();
            yield return null;
        }

        // Every siren was just switched on: the next check mutes all but the nearest again.
        lastClosestPolice = null;
        ActivateBarricades(true);

        startChaseCoroutine = null;
    }

    /// <summary>
    /// Returns to Free, disarms both countdowns, and resets every police car's AI, health, siren,
    /// effects, lights and damage. Only a catch sets the grace time for Free, but both results
    /// reattach the collision handlers after restorePoliceTime seconds. Stopping both coroutines
    /// also halts a StartChase that is still lighting up police cars.
    /// </summary>
    private void EndChase(ThiefModeResult result)
    {
        thiefModeState = ThiefModeState.Free;

        timeToReachAllowedMaxSpeedTimeout = float.MaxValue;
        timeToEscapeTimeout = 0;

        foreach (var policeCar in policeCars)
        {
            policeCar.policeAI.EndChase();
            policeCar.health.Reset();
            policeCar.StopPoliceSiren();
            policeCar.StopEffects();
            policeCar.TurnOffPoliceLights();
            policeCar.Repair();
        }

        if (result == ThiefModeResult.Escape)
        {
            // nothing
        }
        else if (result == ThiefModeResult.Catched)
        {
            restorePoliceTimeout = Time.time + restorePoliceTime;
            restoringAfterChase = true;
        }

        if (chaseCoroutine != null)
        {
            StopCoroutine(chaseCoroutine);
            chaseCoroutine = null;
        }

        if (startChaseCoroutine != null)
        {
            StopCoroutine(startChaseCoroutine);
            startChaseCoroutine = null;
        }

        MonoBehaviourHelper.SetTimeout(this, () =>
        {
            foreach (var policeCar in policeCars)
            {
                policeCar.onCollisionEnter += PoliceCar_OnCollisionEnter;
            }
        }, restorePoliceTime);
    }

    /// <summary>
    /// Scores a finished thief-mode chase and adjusts the difficulty. The bonus scales the base
    /// award by opponentLevel and by the car class's distance from 3: with creditsByEscaping 100,
    /// opponentLevel 0.4 and class value 1, the bonus is round(40) times 2 = 80 and the award is
    /// 180, while class 3 gets no bonus. A loss removes creditsByLose plus its bonus. The result is
    /// stored as a two-decimal level string with the won flag and read back through GetLevel, which
    /// retunes police and barricades.
    /// </summary>
    private void SetFinishedPoliceChase(ThiefModeResult result)
    {
        policeGameLevel = new GameSettings.GameLevel
        {
            level = string.Format("{0:0.00}", opponentLevel),
            won = false
        };

        int credits;
        int bonus;
        if (result == ThiefModeResult.Escape)
        {
            bonus = Mathf.RoundToInt(GameSettings.creditsByEscaping * opponentLevel) * Mathf.Abs((int)playerCar.carClass - 3);
            credits = GameSettings.creditsByEscaping + bonus;
            SetCredits(credits, string.Format("{0} (+{1})", credits, bonus), creditsPositiveColor);
            policeGameLevel.won = true;

            thief_mode_won_count++;
        }
        else
        {
            bonus = Mathf.RoundToInt(GameSettings.creditsByLose * opponentLevel) * Mathf.Abs((int)playerCar.carClass - 3);
            credits = GameSettings.creditsByLose + bonus;
            SetCredits(-credits, string.Format("{0} (-{1})", credits, bonus), creditsNegativeColor);
        }

        thief_mode_chase_count++;
        SetCountsText();

        PlayerPrefsHelper.SetObject("policeGameLevel", policeGameLevel);

        GAManager.LogEvent("thief_mode", "thief_chase_end", "thief_chase_result", (int)result);

        GameSettings.GetLevel(policeGameLevel, levels, defaultPoliceStartingLevel, defaultPoliceMinTireFriction, defaultPoliceMaxTireFriction, defaultPoliceMinForceCurveShape, defaultPoliceMaxForceCurveShape, out opponentLevel, out opponentTireFriction, out opponentForceCurveShape);
        SetPoliceCarsLevel(opponentTireFriction, opponentForceCurveShape);
        SetActivationRatioBarricade(opponentLevel);

        SetLevelPanel(opponentLevel, policeGameLevel.won);
    }

    #endregion


    /// <summary>
    /// Adds earnedCredits (negative for losses) to the session tally and shows the new balance.
    /// With showPanelAndPlaySound set, the info text replaces the balance for 5 s, and the sound
    /// plays unless it is already playing.
    /// </summary>
    public void SetCredits(int earnedCredits, string infoText, Color infoColor, bool showPanelAndPlaySound = true)
    {
        creditsAccum += earnedCredits;
        creditsText.text = (currentCredits + creditsAccum).ToString("N0", LocalizationHelper.cultureInfo);
        if (showPanelAndPlaySound)
        {
            creditsInfoText.text = infoText;
            creditsInfoText.color = infoColor;
            if (!creditsAudio.isPlaying)
                creditsAudio.Play();
            GameObjectHelper.Activate(creditsInfoText, true);
            GameObjectHelper.Activate(creditsText, false);
            MonoBehaviourHelper.SetTimeout(this, () =>
            {
                GameObjectHelper.Activate(creditsInfoText, false);
                GameObjectHelper.Activate(creditsText, true);
            }, 5);
        }
    }

    /// <summary>
    /// The first call only records the start time and position. Later calls add the horizontal
    /// distance moved since the last frame and the frame time, and pay credits whenever
    /// totalDistance passes the next 10 km or 100 m mark.
    /// </summary>
    private void CollectMetrics()
    {
        if (MathHelper.IsZero(lastPosition) && startTime == 0)
        {
            startTime = Time.time;
            lastPosition = playerCar.transform.position;
            return;
        }

        deltaPosition = playerCar.transform.position - lastPosition;
        deltaPosition.y = 0;
        float distance = deltaPosition.magnitude;
        elapsedTime += Time.deltaTime;
        totalDistance += distance;
        lastPosition = playerCar.transform.position;

        if (gameMode == AppConst.GameMode.Thief)
        {
            if (thiefModeState == ThiefModeState.Chase)
                currentChaseElapsedTime += Time.deltaTime;
        }

        float stepMeters;
        float steps;
        // A threshold of 0 becomes the next multiple of 10 km at or above the current total; with
        // MathHelper.km2m at 1000, 23,450 m gives 30,000 m. A total of exactly 0 leaves the
        // threshold at 0, so this branch repeats until the car has moved.
        if (next10000m == 0)
        {
            stepMeters = 10 * MathHelper.km2m;
            steps = Mathf.Ceil(totalDistance / stepMeters);
            next10000m = steps * stepMeters;
        }
        else
        {
            // After a crossing, the threshold becomes the next multiple above the new total, so a
            // frame that passes several marks still pays once.
            if (totalDistance > next10000m)
            {
                SetCredits(GameSettings.creditsByEach10Km, string.Format("10km, {0}", GameSettings.creditsByEach10Km), creditsPositiveColor);
                stepMeters = 10 * MathHelper.km2m;
                steps = Mathf.Ceil(totalDistance / stepMeters);
                next10000m = steps * stepMeters;
            }
        }

        // The same scheme in 100 m steps: a total of 23,450 m gives a first mark at 23,500 m.
        if (next100m == 0)
        {
            stepMeters = 0.1f * MathHelper.km2m;
            steps = Mathf.Ceil(totalDistance / stepMeters);
            next100m = steps * stepMeters;
        }
        else
        {
            if (totalDistance > next100m)
            {
                // The 100 m payments add to the tally without the info panel or sound.
                SetCredits(creditsBy100m, null, creditsPositiveColor, false);
                stepMeters = 0.1f * MathHelper.km2m;
                steps = Mathf.Ceil(totalDistance / stepMeters);
                next100m = steps * stepMeters;
            }
        }
    }

    #region Unit
    /// <summary>
    /// A stored 0 selects km/h with factors of 1; any other value selects mph with MathHelper's
    /// conversion factors.
    /// </summary>
    private void LoadUnit()
    {
        unit = PlayerPrefsObject.unit() == 0 ? MathHelper.Unit.Kmh : MathHelper.Unit.Mph;
        unitSpeedLabel = unit == MathHelper.Unit.Kmh ? MathHelper.abbreviation_Kmh : MathHelper.abbreviation_MPH;
        unitLengthLabel = unit == MathHelper.Unit.Kmh ? MathHelper.abbreviation_Km : MathHelper.abbreviation_mi;
        unitSpeedFactor = unit == MathHelper.Unit.Kmh ? 1 : MathHelper.kmh2mph;
        unitLengthFactor = unit == MathHelper.Unit.Kmh ? 1 : MathHelper.km2mi;
    }
    #endregion

    /// <summary>
    /// Lifetime distance and time load in every mode; won and chase counts load only for thief and
    /// police.
    /// </summary>
    private void LoadMetrics()
    {
        totalDistance = PlayerPrefsObject.totalDistance();
        elapsedTime = PlayerPrefsObject.elapsedTime();

        switch (gameMode)
        {
            case AppConst.GameMode.None: break;
            case AppConst.GameMode.Thief:
                thief_mode_chase_count = PlayerPrefsObject.thief_mode_chase_count();
                thief_mode_won_count = PlayerPrefsObject.thief_mode_won_count();
                break;
            case AppConst.GameMode.Police:
                police_mode_chase_count = PlayerPrefsObject.police_mode_chase_count();
                police_mode_won_count = PlayerPrefsObject.police_mode_won_count();
                break;

            case AppConst.GameMode.Challenge:
                break;
            case AppConst.GameMode.Multiplayer:
                break;
        }
    }

    /// <summary>
    /// Both the unload of GameScene and an app pause call this; the flag makes the call after a
    /// pause a no-op until the app resumes, so a pause followed by an unload saves only once.
    /// </summary>
    private void SavePlayerPrefs()
    {
        if (savedPlayerPrefs)
        {
            savedPlayerPrefs = false;
            return;
        }
        savedPlayerPrefs = true;

        foreach (var collectableGroup in collectableGroups)
        {
            collectableGroup.SavePlayerPrefs();
        }

        // The session credits are folded into the stored balance: currentCredits takes what the
        // call returns and the tally restarts at 0, so the displayed sum stays the same.
        currentCredits = PlayerPrefsObject.credits(currentCredits + creditsAccum);
        creditsAccum = 0;

        totalDistance = PlayerPrefsObject.totalDistance(totalDistance);
        elapsedTime = PlayerPrefsObject.elapsedTime(elapsedTime);

        switch (gameMode)
        {
            case AppConst.GameMode.None: break;
            case AppConst.GameMode.Thief:
                thief_mode_chase_count = PlayerPrefsObject.thief_mode_chase_count(thief_mode_chase_count);
                thief_mode_won_count = PlayerPrefsObject.thief_mode_won_count(thief_mode_won_count);
                break;
            case AppConst.GameMode.Police:
                police_mode_chase_count = PlayerPrefsObject.police_mode_chase_count(police_mode_chase_count);
                police_mode_won_count = PlayerPrefsObject.police_mode_won_count(police_mode_won_count);
                break;

            case AppConst.GameMode.Challenge:
                break;
            case AppConst.GameMode.Multiplayer:
                break;
        }

        LeaderboardsHelper.SaveGamesServices(gameMode);
    }

    /// <summary>
    /// Finds the police car nearest to its own AI target, skipping cars without a siren or a
    /// target. Only when that car differs from lastClosestPolice does it play that car's siren and
    /// stop every other one. It runs at the start of every Chase pass.
    /// </summary>
    private void FindClosestSirenAndMuteOthers()
    {
        if (policeCars == null)
            return;

        Car closestPolice = null;
        float closestSqrDistance = float.MaxValue;
        foreach (var policeCar in policeCars)
        {
            if (policeCar.policeSiren == null)
                continue;

            if (policeCar.policeAI.target == null)
                continue;

            Vector3 direction = policeCar.policeAI.target.transform.position - policeCar.transform.position;
            if (direction.sqrMagnitude < closestSqrDistance)
            {
                closestSqrDistance = direction.sqrMagnitude;
                closestPolice = policeCar;
            }
        }

        if (closestPolice != null && lastClosestPolice != closestPolice)
        {
            lastClosestPolice = closestPolice;
            foreach (var policeCar in policeCars)
            {
                if (policeCar.policeSiren != null)
                {
                    if (closestPolice != policeCar)
                        policeCar.StopPoliceSiren();
                    else
                        policeCar.PlayPoliceSiren();
                }
            }
        }
    }

    /// <summary>
    /// Seconds left before a chase starts, clamped to 0 through timeToReachAllowedMaxSpeed. The
    /// disarmed MaxValue clamps to the full time, so the normalized value reads 1 when no countdown
    /// runs.
    /// </summary>
    public float RemainingToReachAllowedMaxSpeed()
    {
        return Mathf.Clamp(timeToReachAllowedMaxSpeedTimeout - Time.time, 0, timeToReachAllowedMaxSpeed);
    }

    public float remainingToReachAllowedMaxSpeedNormalized
    {
        get { return RemainingToReachAllowedMaxSpeed() / timeToReachAllowedMaxSpeed; }
    }

    /// <summary>
    /// A disarmed timeout of 0 gives a negative difference that clamps to 0. Armed at t=20 with
    /// timeToEscape 10, at t=24 this returns 6 and the normalized value is 0.6.
    /// </summary>
    public float RemainingToEscape()
    {
        return Mathf.Clamp(timeToEscapeTimeout - Time.time, 0, timeToEscape);
    }

    public float remainingToEscapeNormalized
    {
        get { return RemainingToEscape() / timeToEscape; }
    }

    /// <summary>
    /// With catchingTimeout at 0 this reads 0; during a hold it counts down from catchingTime.
    /// </summary>
    public float RemainingToCatch()
    {
        return Mathf.Clamp(catchingTimeout - Time.time, 0, catchingTime);
    }

    public float RemainingToCatchNormalized()
    {
        return RemainingToCatch() / catchingTime;
    }

    public void TogglePoliceSiren()
    {
        playerCar.TogglePoliceSiren();
    }

    /// <summary>
    /// Applies the mode to the input and stores it. The int is cast to VehicleETCInput.SteeringMode
    /// as it is, and an enum cast does not check the range.
    /// </summary>
    public void SetSteeringMode(int steeringMode)
    {
        input.SetSteeringMode((VehicleETCInput.SteeringMode)steeringMode);
        PlayerPrefsObject.steeringMode((VehicleETCInput.SteeringMode)steeringMode);
    }

    /// <summary>
    /// Only a toggle turning on does anything, so turning a toggle off changes nothing.
    /// </summary>
    public void KmhUnitToggle(bool isOn)
    {
        if (isOn)
        {
            PlayerPrefsObject.unit(0);
            LoadUnit();
        }
    }

    public void MPHUnitToggle(bool isOn)
    {
        if (isOn)
        {
            PlayerPrefsObject.unit(1);
            LoadUnit();
        }
    }

    /// <summary>
    /// Two seconds after the catch panel finishes fading in, the barricades go down, the chase is
    /// scored as Catched, the panel hides, and a scheduled ad may show.
    /// </summary>
    public void CatchingPanel_OnFadeInFinish()
    {
        MonoBehaviourHelper.SetTimeout(this, () =>
        {
            ActivateBarricades(false);
            SetFinishedPoliceChase(ThiefModeResult.Catched);
            GameObjectHelper.Activate(catchingPanel, false);

            AdManager.ShowScheduledAd();
        }, 2);
    }

    /// <summary>
    /// Does the same for an escape, except that the panel fades out.
    /// </summary>
    public void EscapingPanel_OnFadeInFinish()
    {
        MonoBehaviourHelper.SetTimeout(this, () =>
        {
            ActivateBarricades(false);
            SetFinishedPoliceChase(ThiefModeResult.Escape);
            escapingPanel.FadeOut();
        }, 2);
    }

    /// <summary>
    /// Only a hit from the player's own car while Free starts a chase, and a StartChase already
    /// running is not started again.
    /// </summary>
    private void PoliceCar_OnCollisionEnter(Car sender, Collision collision)
    {
        if (thiefModeState == ThiefModeState.Free)
        {
            bool isPlayerCar = collision.gameObject.GetComponent<Car>() == playerCar;
            if (isPlayerCar)
            {
                if (startChaseCoroutine == null)
                    startChaseCoroutine = StartCoroutine(StartChase());
            }
        }
    }

    #region Escaping

    /// <summary>
    /// Ends a police-mode chase as an escape. It disarms the countdown, detaches the collision
    /// handler so no more damage counts, and shows the splash whose alpha finish scores the loss.
    /// </summary>
    private void EndThiefChase()
    {
        timeToEscapeTimeout = 0;
        thiefCar.thiefAI.onCollision -= ThiefCar_OnCollision;

        thiefEscapedSplashScreen.Show();
    }

    #endregion

    #region Catching
    /// <summary>
    /// The first collision enter during FindPolice starts the chase: Escaping state, full health
    /// and stamina bar, a disarmed escape countdown and the radar shown. While Escaping, an enter
    /// costs relativeSpeed times 0.0085 of normalized health (a hit at 40 costs 0.34), and ongoing
    /// contact costs 0.15 times the frame time. Once health is depleted the handler is detached, so
    /// the splash is shown only once.
    /// </summary>
    private void ThiefCar_OnCollision(float relativeSpeed, bool collisionEnter)
    {
        if (thiefCar.thiefAI.thiefState == VehicleThiefAI.State.FindPolice)
        {
            if (collisionEnter)
            {
                thiefCar.thiefAI.SetThiefState(VehicleThiefAI.State.Escaping);
                thiefCar.health.Reset();
                thiefStaminiaBar.value = 1;
                thiefStaminiaBar.gameObject.SetActive(true);
                timeToEscapeTimeout = 0;
                radar.Show();
            }
        }
        else if (thiefCar.thiefAI.thiefState == VehicleThiefAI.State.Escaping)
        {
            bool healthDepleted;
            if (collisionEnter)
            {
                healthDepleted = thiefCar.health.NormalizedDecrease(relativeSpeed * 0.0085f);
            }
            else
            {
                healthDepleted = thiefCar.health.NormalizedDecrease(0.15f * Time.deltaTime);
            }
            thiefStaminiaBar.value = thiefCar.health.currentNormalizedHealth;
            if (healthDepleted)
            {
                thiefCar.thiefAI.onCollision -= ThiefCar_OnCollision;
                thiefCatchedSplashScreen.Show();
            }
        }
    }

    /// <summary>
    /// Two seconds after the catch splash finishes, this pays creditsByCatching plus its level and
    /// class bonus and counts a won chase. It stores the thief result as won at the current level
    /// before SetThiefCar spawns a new thief, which reads that stored result.
    /// </summary>
    private void CatchingThiefSplashScreen_OnAlphaFinish()
    {
        MonoBehaviourHelper.SetTimeout(this, () =>
        {
            int bonus = Mathf.RoundToInt(GameSettings.creditsByCatching * opponentLevel) * Mathf.Abs((int)playerCar.carClass - 3);
            int credits = GameSettings.creditsByCatching + bonus;
            SetCredits(credits, string.Format("{0} (+{1})", credits, bonus), creditsPositiveColor);

            police_mode_chase_count++;
            police_mode_won_count++;
            SetCountsText();

            GAManager.LogEvent("police_mode", "police_chase_end", "police_chase_result", 1);

            thiefGameLevel = new GameSettings.GameLevel
            {
                level = string.Format("{0:0.00}", opponentLevel),
                won = true
            };

            PlayerPrefsHelper.SetObject("thiefGameLevel", thiefGameLevel);

            radar.Hide();

            thiefStaminiaBar.gameObject.SetActive(false);

            SetThiefCar();

            thiefCatchedSplashScreen.Hide(false);

            AdManager.ShowScheduledAd();
        }, 2);
    }

    /// <summary>
    /// The escape counterpart: it subtracts the loss, counts a chase without a win, and stores the
    /// result as lost before the new thief is spawned.
    /// </summary>
    private void EscapingThiefSplashScreen_OnAlphaFinish()
    {
        MonoBehaviourHelper.SetTimeout(this, () =>
        {
            // Like the loss in thief mode, both the bonus and the base come from creditsByLose.
            int bonus = Mathf.RoundToInt(GameSettings.creditsByLose * opponentLevel) * Mathf.Abs((int)playerCar.carClass - 3);
            int credits = GameSettings.creditsByLose + bonus;
            SetCredits(-credits, string.Format("{0} (-{1})", credits, bonus), creditsNegativeColor);

            police_mode_chase_count++;
            SetCountsText();

            GAManager.LogEvent("police_mode", "police_chase_end", "police_chase_result", 0);

            thiefGameLevel = new GameSettings.GameLevel
            {
                level = string.Format("{0:0.00}", opponentLevel),
                won = false
            };

            PlayerPrefsHelper.SetObject("thiefGameLevel", thiefGameLevel);

            radar.Hide();

            thiefStaminiaBar.gameObject.SetActive(false);

            SetThiefCar();

            thiefEscapedSplashScreen.Hide(false);

            AdManager.ShowScheduledAd();
        }, 2);
    }

    #endregion

    private void CarTestEndSplashScreen_OnAlphaFinish()
    {
        MonoBehaviourHelper.SetTimeout(this, () =>
        {
            gameManager.Exit();
        }, 2);

    }

    /// <summary>
    /// The AI values always change; the controller itself is set only when the AI overrides the
    /// controller setup.
    /// </summary>
    private void SetPoliceCarsLevel(float tireFriction, float forceCurveShape)
    {
        foreach (var policeCar in policeCars)
        {
            policeCar.policeAI.tireFriction = tireFriction;
            policeCar.policeAI.forceCurveShape = forceCurveShape;
            if (policeCar.policeAI.overrideControllerSetup)
            {
                policeCar.controller.tireFriction = tireFriction;
                policeCar.controller.forceCurveShape = forceCurveShape;
            }
        }
    }

    /// <summary>
    /// Pays the gold coin award and shows it after the localized coin name.
    /// </summary>
    public void GoldCollectablesGroup_OnPickUp(CollectableGroup group, CollectableItem item)
    {
        int earnedCredits = GameSettings.creditsByCollectableItemGold;
        SetCredits(earnedCredits, string.Format("{0} +{1}", LocalizationHelper.GetTermTranslation("GOLD_COIN", Localize.TermModification.ToUpperFirst), earnedCredits), creditsPositiveColor);
    }

    public void SilverCollectablesGroup_OnPickUp(CollectableGroup group, CollectableItem item)
    {
        int earnedCredits = GameSettings.creditsByCollectableItemSilver;
        SetCredits(earnedCredits, string.Format("{0} +{1}", LocalizationHelper.GetTermTranslation("SILVER_COIN", Localize.TermModification.ToUpperFirst), earnedCredits), creditsPositiveColor);
    }

    #region Multiplayer Mode
    /// <summary>
    /// Only a successful join creates the network player car and then runs MultiplayerModeStart.
    /// </summary>
    private void OnLocalJoinedRoom(bool success)
    {
        connectionLoadingPanel.Hide();

        if (success)
        {
            SetPlayerCar();
            MultiplayerModeStart();
        }
        else
        {

        }
    }

    /// <summary>
    /// Shows the left-room splash only in multiplayer; its try-again action reloads GameScene.
    /// </summary>
    private void OnLocalLeftRoom(bool success)
    {
        if (gameMode == AppConst.GameMode.Multiplayer)
            onLeftRoomSplashScreen.Show();
    }
    
    /// <summary>
    /// Switches between player input and the network test AI driving the car, with the car's agent
    /// object active only while the AI drives. Needs playerCar.ntTestAI.
    /// </summary>
    public void SwitchTestNetwork()
    {
        
        if (!playerCar.ntTestAI.enabled)
        {
            input.enabled = false;
            playerCar.agent.gameObject.SetActive(true);
            playerCar.ntTestAI.enabled = true;
            playerCar.ntTestAI.StartAI();
        }
        else
        {
            input.enabled = true;
            playerCar.agent.gameObject.SetActive(false);
            playerCar.ntTestAI.enabled = false;
            playerCar.ntTestAI.StopAI();
        }

    }

    /// <summary>
    /// Loading GameScene unloads the current one, which triggers OnSceneUnloaded and the save.
    /// </summary>
    public void OnLeftRoomSplashScreen_TryAgain()
    {
        SceneManager.LoadScene(GameScene.SCENE_NAME);
    }
    #endregion

    #region Bounding Trigger
    /// <summary>
    /// Every trigger event type is handled the same way. A car found among the collider's parents
    /// is stopped, its inputs are zeroed, the event is logged with trigger, car and position, and
    /// the car is moved to 1.5 above the world origin with no rotation. Any other object is
    /// destroyed.
    /// </summary>
    public void OnBoundingTrigger(BoundingTrigger boundingTrigger, BoundingTrigger.Type type, Collider collider)
    {
        switch (type)
        {
            case BoundingTrigger.Type.Enter: break;
            case BoundingTrigger.Type.Stay: break;
            case BoundingTrigger.Type.Exit: break;
        }

        Car car = collider.gameObject.GetComponentInParent<Car>();
        if (car != null)
        {
            car.controller.cachedRigidbody.velocity = Vector3.zero;
            car.controller.cachedRigidbody.angularVelocity = Vector3.zero;
            car.controller.throttleInput = 0;
            car.controller.brakeInput = 0;
            car.controller.handbrakeInput = 0;
            car.controller.steerInput = 0;

            GAManager.LogEvent("game_bug", "bounding_trigger", string.Format("{0} :: {1} :: {2}",boundingTrigger.name , car.name, car.transform.position), 0);
            car.transform.position = Vector3.zero + Vector3.up * 1.5f;
            car.transform.rotation = Quaternion.identity;
        }
        else
        {
            Destroy(collider.gameObject);
        }
    }
    #endregion

    #region Car
    /// <summary>
    /// Forwards to playerCar.carPhotonViewManager, which SetPlayerCar keeps only in multiplayer.
    /// </summary>
    public void OnPaused(bool paused)
    {
        playerCar.carPhotonViewManager.Paused(paused);
    }

    #endregion

    #region Map Marker
    /// <summary>
    /// An unknown marker type falls back to the driver marker.
    /// </summary>
    public void AddMapMarker(Car car, MarkerType markerType)
    {
        RectTransform rectTransform;

        switch (markerType)
        {
            case MarkerType.Thief:
                rectTransform = thiefCarMarker;
                break;
            case MarkerType.Police:
                rectTransform = policeCarMarker;
                break;
            case MarkerType.Driver:
                rectTransform = driverCarMarker;
                break;
            case MarkerType.Player:
                rectTransform = playerCarMarker;
                break;
            default:
                rectTransform = driverCarMarker;
                break;
        }

        car.mapMarker.IntantiateMarker(rectTransform, map, false);
    }
    #endregion

    #region Barricades

    /// <summary>
    /// Destroys the barricade objects and sets the array entries to null while the length stays the
    /// same. Only thief mode keeps its barricades, and only thief mode's Chase reads them.
    /// </summary>
    private void DestroyBarricades()
    {
        if (barricades != null && barricades.Length > 0)
        {
            for (int i = 0; i < barricades.Length; i++)
            {
                Destroy(barricades[i].gameObject);
            }
            Array.Clear(barricades, 0, barricades.Length);
        }
    }

    private void ActivateBarricades(bool value)
    {
        if (barricades != null && barricades.Length > 0)
        {
            for (int i = 0; i < barricades.Length; i++)
            {
                GameObjectHelper.Activate(barricades[i], value);
            }
        }
    }

    /// <summary>
    /// Clamps the level to 0..1: an opponentLevel of 0.4 puts 0.4 on every barricade, and 1.3 puts
    /// 1.
    /// </summary>
    private void SetActivationRatioBarricade(float value)
    {
        if (barricades != null && barricades.Length > 0)
        {
            for (int i = 0; i < barricades.Length; i++)
            {
                barricades[i].activationRatio = Mathf.Clamp01(value);
            }
        }
    }
    #endregion

    #region Panels
    /// <summary>
    /// The up arrow shows after a win and the down arrow after a loss. The number is the level
    /// fraction times levels, truncated: 0.37 times 20 gives 7.
    /// </summary>
    public void SetLevelPanel(float level, bool up)
    {
        GameObjectHelper.Activate(levelUp, up);
        GameObjectHelper.Activate(levelDown, !up);

        levelText.text = string.Format("{0}", (int)(level * levels));
    }

    /// <summary>
    /// Each aid takes its stored ratio, and is switched on only when that ratio is above 0.
    /// </summary>
    public void SetPlayerCarAids()
    {
        if (!playerCar)
            return;

        playerCar.controller.tractionControlRatio = PlayerPrefsObject.tractionControl();
        playerCar.controller.brakeAssistRatio = PlayerPrefsObject.brakeAssist();
        playerCar.controller.steeringLimitRatio = PlayerPrefsObject.steeringLimit();
        playerCar.controller.steeringAssistRatio = PlayerPrefsObject.steeringAssist();

        playerCar.controller.tractionControl = PlayerPrefsObject.tractionControl() > 0;
        playerCar.controller.brakeAssist = PlayerPrefsObject.brakeAssist() > 0;
        playerCar.controller.steeringLimit = PlayerPrefsObject.steeringLimit() > 0;
        playerCar.controller.steeringAssist = PlayerPrefsObject.steeringAssist() > 0;
    }

    /// <summary>
    /// Shows only the current mode's counts panel and fills it from the loaded counts.
    /// </summary>
    public void InitCountsPanel()
    {
        switch (gameMode)
        {
            case AppConst.GameMode.Thief:
                GameObjectHelper.Activate(thiefCountsPanel, true);
                GameObjectHelper.Activate(policeCountsPanel, false);
                SetCountsText();
                break;
            case AppConst.GameMode.Police:
                GameObjectHelper.Activate(thiefCountsPanel, false);
                GameObjectHelper.Activate(policeCountsPanel, true);
                SetCountsText();
                break;
            default:
                GameObjectHelper.Activate(thiefCountsPanel, false);
                GameObjectHelper.Activate(policeCountsPanel, false);
                break;
        }
    }

    /// <summary>
    /// Writes won/chases followed by the percent from MathHelper.PercentToInt in parentheses, so 3
    /// won out of 5 chases shows as 3/5 and then that percent.
    /// </summary>
    public void SetCountsText()
    {
        int percent = 0;
        switch (gameMode)
        {
            case AppConst.GameMode.Thief:
                percent = MathHelper.PercentToInt(thief_mode_won_count, thief_mode_chase_count);
                thiefCountsText.text = string.Format("{0}/{1}({2}%)", thief_mode_won_count, thief_mode_chase_count, percent);
                break;
            case AppConst.GameMode.Police:
                percent = MathHelper.PercentToInt(police_mode_won_count, police_mode_chase_count);
                policeCountsText.text = string.Format("{0}/{1}({2}%)", police_mode_won_count, police_mode_chase_count, percent);
                break;
            default:
                GameObjectHelper.Activate(thiefCountsPanel, false);
                GameObjectHelper.Activate(policeCountsPanel, false);
                break;
        }


    }
    #endregion
}

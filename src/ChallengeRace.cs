/*
 * Race challenge that plays in an additively loaded scene. Play fades in the loading panel, then
 * loads the race scene, and the Prepare coroutine finds the RaceController. In Compete mode it
 * spawns AI opponents on the grid, then registers the player as the last grid driver, hooks race
 * events and hides the loading panel before starting the race. Exit records results, destroys the
 * spawned drivers and unloads the scene, and the unload handler hides the loading panel and
 * returns control. Opponent difficulty and prices come from a stored GameLevel passed through
 * GameSettings.GetLevel.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ChallengeRace : Challenge
{
	#region Public fields
	[Header("Race")]
	[Space(5)]
	public string sceneName;
	public int direction = 1;
	public int laps = 3;
	public RaceHUD raceHUD;
	#endregion

	#region Private fields
	private RaceController raceController;
	private GameSettings.GameLevel gameLevel;
	private float opponentLevel;
	private float opponentTireFriction;
	private float opponentForceCurveShape;

	/// <summary>
	/// NonSerialized keeps these out of Unity serialization, so the values written here are the
	/// ones used.
	/// </summary>
	[System.NonSerialized]
	private int levels = 20;
	[System.NonSerialized]
	private float defaultMaxTireFriction = 2.5f;
	[System.NonSerialized]
	private float defaultMinTireFriction = 1f;
	[System.NonSerialized]
	private float defaultMaxForceCurveShape = 0.99999f;
	[System.NonSerialized]
	private float defaultMinForceCurveShape = 0.5f;
	[System.NonSerialized]
	private int defaultStartingLevel = 5;
	#endregion

	#region General methods
	public static float historicBestLapTime(int index, float? value = null)
	{
		float? null_time = null;
		// Builds a per-race key, e.g. index 0 gives "challengeRace_0_bestLapTime"; callers pass a
		// value to record and omit it to read, with float.MaxValue given as the default.
		string id = string.Format("{0}_{1}_{2}", "challengeRace", index, "bestLapTime");
		return PlayerPrefsHelper.GetSetFloatProperty(ref null_time, id, value, float.MaxValue);
	}

	public static float historicBestRaceTime(int index, float? value = null)
	{
		float? null_time = null;
		string id = string.Format("{0}_{1}_{2}", "challengeRace", index, "bestRaceTime");
		return PlayerPrefsHelper.GetSetFloatProperty(ref null_time, id, value, float.MaxValue);
	}

	public override void Play(ChallengePlayMode playMode)
	{
		base.Play(playMode);

		// Opponent values are cleared and then recomputed by PreparePanel.
		opponentLevel = 0;
		opponentTireFriction = 0;
		opponentForceCurveShape = 0;
		PreparePanel();

		challengeManager.loadingPanel.Show(() =>
		{
			// Gameplay -> Race
			SceneManager.sceneLoaded += OnSceneLoaded;
			// Additive loading keeps the gameplay scene and the player car alive during the race.
			SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
		}, 0);
	}

	public override void Exit()
	{
		// Race -> Gameplay
		FinalizeRace(raceController.playerRaceDriver.finalPosition);

		base.Exit();
		challengeManager.loadingPanel.Show(() =>
		{
			StartCoroutine(ExitRace());
		}, 0);
	}
	#endregion

	#region Events
	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
		StartCoroutine(Prepare());
	}

	void OnSceneUnloaded(Scene scene)
	{
		// Frees assets left unreferenced after the race scene unloads.
		Resources.UnloadUnusedAssets();

		SceneManager.sceneUnloaded -= OnSceneUnloaded;
		challengeManager.loadingPanel.progressBarValue = 0;
		challengeManager.loadingPanel.Hide(() =>
		{
			// Re-enables the controls that Prepare disabled.
			if (playerCar.input.disabledCarControls)
				playerCar.input.disabledCarControls = false;
		});
	}
	#endregion

	#region Helper methods
	IEnumerator Prepare()
	{
		float progressSteps = 2;

		// Gameplay -> Race
		raceController = FindObjectOfType<RaceController>();
		raceController.direction = direction;
		RaceTrackGridPosition[] positions = raceController.gridPositions;

		if (playMode == ChallengePlayMode.Compete)
		{
			// Step size for the bar, e.g. 6 grid positions give 1/8, and one step before the loop
			// plus five opponent steps reach 0.75 before the bar is set to 1.
			progressSteps += positions.Length;
			progressSteps = 1f / progressSteps;

			Car.CarClass[] allowedCarClasses = GameSettings.GetAllowedCarClasses(playerCar.carClass, opponentLevel);
			GameSettings.CarGameSetting[] carSettings = GameSettings.GetCarSettings().Where(cs => allowedCarClasses.Contains(cs.carClass)).ToArray();

			GameSettings.CarGameSetting selected = null;

			challengeManager.loadingPanel.progressBarValue += progressSteps;
			yield return null;

			// Stops one short so the last grid slot is left for the player, whose driver number is
			// positions.Length.
			for (int i = 0; i < positions.Length - 1; i++)
			{
				MathHelper.SeedRandom();
				selected = carSettings[Random.Range(0, carSettings.Length)];

				Car prefab = GameSettings.GetCarPrefab(selected.name);
				Car car = Car.InstantiateCar(prefab, Car.Mode.Race);

				car.name = "#" + i + " - " + "Driver_" + i;
				gameplay.AddMapMarker(car, Gameplay.MarkerType.Driver);

				RaceDriver driver = car.gameObject.AddComponent<RaceDriver>();
				driver.SetDriver(i + 1, "Driver_" + i, false, car.raceDriverAI, raceController.track, raceController.direction, car.controller.cachedRigidbody, car.positionSensorTransform, raceController.alternativeTrack, raceController.gridDistance);

				// Start race
				raceController.onRaceStart.AddListener(driver.StartRace);
				raceController.AddDriver(driver);

				challengeManager.loadingPanel.progressBarValue += progressSteps;
				yield return null;
			}
		}
		else
		{
			// Practice has no opponents, so the bar reaches 0.5 after its single step.
			progressSteps = 1f / progressSteps;

			challengeManager.loadingPanel.progressBarValue += progressSteps;
			yield return null;
		}

		// Set level
		SetCarsLevel(opponentTireFriction, opponentForceCurveShape);

		// Set playerCar
		RaceDriver driver_player = playerCar.gameObject.AddComponent<RaceDriver>();
		driver_player.SetDriver(positions.Length, "PlayerCar_" + (positions.Length - 1), true, null, raceController.track, raceController.direction, playerCar.controller.cachedRigidbody, playerCar.positionSensorTransform, null, raceController.gridDistance);
		driver_player.SetHistoricRecords(historicBestLapTime(index), historicBestRaceTime(index));

		playerCar.input.disabledCarControls = true;
		// Controls stay disabled until OnStart runs at race start.
		playerCar.ResetCar(Vector3.zero, Quaternion.identity);

		raceController.onRaceStart.AddListener(driver_player.StartRace);
		raceController.onRaceStart.AddListener(OnStart);
		raceController.AddDriver(driver_player);

		raceController.onInit.AddListener(OnInit);
		raceController.onDriverRaceEnd.AddListener(OnDriverRaceEnd);

		// Practice uses int.MaxValue laps, so the lap count does not end the race.
		raceController.laps = playMode == ChallengePlayMode.Compete ? laps : int.MaxValue;
		raceHUD.SetRaceController(raceController, driver_player);

		GameObjectHelper.Activate(raceHUD, true);

		challengeManager.loadingPanel.progressBarValue = 1;

		// Holds the full bar for one second before fading out.
		yield return new WaitForSeconds(1f);
		// Remove initial loading bar
		challengeManager.loadingPanel.progressBarValue = 0;
		challengeManager.loadingPanel.Hide(() =>
		{
			// Init fires onInit, whose listener was added above, and that starts the countdown.
			raceController.Init();
		});
	}

	IEnumerator ExitRace()
	{
		// Waits one frame before tearing the race down.
		yield return null;
		if (playMode == ChallengePlayMode.Compete)
		{
			//Finalize race and destroy all created gameObjects
			for (int i = 0; i < raceController.raceDrivers.Count; i++)
			{
				if (!raceController.raceDrivers[i].isPlayer)
					Destroy(raceController.raceDrivers[i].gameObject);
			}
		}
		// Removes only the RaceDriver component from the player car, not the car itself.
		Destroy(raceController.playerRaceDriver);

		// Stops a countdown still running, so it does not outlive the race scene.
		if (raceController.countdownCoroutine != null)
			StopCoroutine(raceController.countdownCoroutine);

		GameObjectHelper.Activate(raceHUD, false);

		// Puts the player back at the pose saved by ChallengeManager.Play.
		challengeManager.RestoreInitialCarState();

		// Race -> Gameplay
		SceneManager.sceneUnloaded += OnSceneUnloaded;
		SceneManager.UnloadSceneAsync(sceneName);
	}

	private void OnInit()
	{
		raceController.StartCountdown(8);
	}

	private void OnDriverRaceEnd(RaceDriver driver)
	{
		if (driver.isPlayer)
		{
			int rewardValue = GetEarnedValue(driver.finalPosition);
			raceHUD.SetFinalRewardText(rewardValue);
		}
	}

	private void OnStart()
	{
		playerCar.input.disabledCarControls = false;
	}

	private void SetCarsLevel(float tireFriction, float forceCurveShape)
	{
		for (int i = 0; i < raceController.raceDrivers.Count; i++)
		{
			if (raceController.raceDrivers[i].isPlayer)
				continue;

			VehicleRaceDriverAI ai = raceController.raceDrivers[i].raceDriverAI;
			ai.overrideControllerSetup = true;
			ai.tireFriction = tireFriction;
			ai.forceCurveShape = forceCurveShape;

			if (ai.overrideControllerSetup)
			{
				// The values are stored on the AI and also copied into its controller.
				ai.controller.tireFriction = tireFriction;
				ai.controller.forceCurveShape = forceCurveShape;
			}
		}
	}

	private int GetEarnedValue(int finalPosition)
	{
		// Payout by finishing place, e.g. with a leveled reward of 1000 the places pay 1000, 550,
		// 350, -100, -150 and -200, and any other place pays 0.
		switch (finalPosition)
		{
			case 1:
				return leveledReward;
			case 2:
				return Mathf.FloorToInt(leveledReward * 0.55f);
			case 3:
				return Mathf.FloorToInt(leveledReward * 0.35f);
			case 4:
				return Mathf.FloorToInt(leveledReward * -0.1f);
			case 5:
				return Mathf.FloorToInt(leveledReward * -0.15f);
			case 6:
				return Mathf.FloorToInt(leveledReward * -0.2f);
			default:
				return 0;
		}
	}

	private void FinalizeRace(int finalPosition)
	{
		// Credits and records are granted only in Compete when both the race and the player have
		// finished, so leaving early earns nothing.
		if (playMode == ChallengePlayMode.Compete && (raceController.raceState == RaceController.RaceState.Finish && raceController.playerRaceDriver.driverState == RaceDriver.DriverState.Finish))
		{
			earnedCredits = GetEarnedValue(finalPosition);
			updateCredits = true;

			historicBestLapTime(index, raceController.playerRaceDriver.historicBestLapTime);
			historicBestRaceTime(index, raceController.playerRaceDriver.historicBestRaceTime);

			LeaderboardsHelper.GameServicesReportScore_ChallengeRaceBestLap(index, historicBestLapTime(index));

			// Stores the level with two decimals and marks a win for places 1 to 3; the next
			// PreparePanel reads it to set difficulty.
			gameLevel = new GameSettings.GameLevel() { level = string.Format("{0:0.00}", opponentLevel), won = finalPosition <= 3 };
			PlayerPrefsHelper.SetObject<GameSettings.GameLevel>("challengeRaceGameLevel", gameLevel);
		}
		else
		{
			earnedCredits = 0;
			updateCredits = false;
		}

		SetGameplayLevelPanel();
	}

	public override void PreparePanel()
	{
		int levelValue;

		// With nothing stored, a GameLevel marked as won is used.
		gameLevel = PlayerPrefsHelper.GetObject<GameSettings.GameLevel>("challengeRaceGameLevel", new GameSettings.GameLevel() { won = true });
		GameSettings.GetLevel(gameLevel, levels, defaultStartingLevel, defaultMinTireFriction, defaultMaxTireFriction, defaultMinForceCurveShape, defaultMaxForceCurveShape, out opponentLevel, out opponentTireFriction, out opponentForceCurveShape);

		// E.g. price 100, opponentLevel 1.5 and a car class value of 1 give 150 × 2 = 300, so the
		// price is 400 and the reward 800; a class value of 3 adds nothing.
		levelValue = Mathf.RoundToInt(price * opponentLevel) * Mathf.Abs((int)playerCar.carClass - 3);
		leveledReward = (price + levelValue) * 2;
		leveledPrice = price + levelValue;
	}

	public override void SetGameplayLevelPanel()
	{
		gameLevel = PlayerPrefsHelper.GetObject<GameSettings.GameLevel>("challengeRaceGameLevel", new GameSettings.GameLevel() { won = true });
		GameSettings.GetLevel(gameLevel, levels, defaultStartingLevel, defaultMinTireFriction, defaultMaxTireFriction, defaultMinForceCurveShape, defaultMaxForceCurveShape, out opponentLevel, out opponentTireFriction, out opponentForceCurveShape);
		// Sends the current level and the last result to the gameplay level panel.
		challengeManager.gameplay.SetLevelPanel(opponentLevel, gameLevel.won);
	}
	#endregion
}

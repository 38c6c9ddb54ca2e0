using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's data in code: the car table, the credit amounts, and the cars' unlock and selection
/// state (kept in PlayerPrefs).
/// </summary>
public static class GameSettings
{
    public enum ForcedUnlockMode
    {
        None,
        RewardedVideo,
        ShareLink,
    }

    /// <summary>
    /// One car of the table. A price of 0 is owned from the start; any other car is owned once
    /// UnlockCar has saved its flag.
    /// </summary>
    public class CarGameSetting
    {
        public string name;
        public Car.CarClass carClass;
        public int credits;
        public bool isPoliceCar;
        public bool selectable = true;
        public ForcedUnlockMode forcedUnlockMode = ForcedUnlockMode.None;

        public bool unlocked
        {
            get { return credits <= 0 || PlayerPrefs.GetInt(unlockedKeyPrefix + name, 0) == 1; }
        }

        public Car.GameState currentState
        {
            get { return unlocked ? Car.GameState.Unlock : Car.GameState.Locked; }
        }
    }

    /// <summary>
    /// A saved difficulty: level is the normalized level played (0..1, as "0.55"; empty before
    /// the first game) and won tells whether that game was won.
    /// </summary>
    [Serializable]
    public class GameLevel
    {
        public string level;
        public bool won;
    }

    /// <summary>
    /// Car prefabs are loaded from Resources at this path + the car's name.
    /// </summary>
    public const string carPrefabsPath = "Game/Cars/Prefabs/";
    public const string unlockedKeyPrefix = "carUnlocked_";

    #region Credits
    public static int startingCredits = 2000;
    public static int creditsByRewardedVideo = 500;
    public static int creditsByEach10Km = 250;
    public static int creditsByEscaping = 1000;
    public static int creditsByLose = 500;
    public static int creditsByCatching = 1000;
    public static int creditsByCollectableItemGold = 100;
    public static int creditsByCollectableItemSilver = 25;
    #endregion

    #region Cars
    // Classes 1 (slowest) to 5 (fastest). Police cars exist in classes 2, 3 and 5, so that every
    // class's allowed neighbours hold both a police and a civil car.
    private static readonly CarGameSetting[] cars = new CarGameSetting[]
    {
        NewCar("Compact", Car.CarClass.Class1, 0, false),
        NewCar("Sedan", Car.CarClass.Class2, 15000, false),
        NewCar("Pickup", Car.CarClass.Class3, 30000, false, true, ForcedUnlockMode.ShareLink),
        NewCar("Coupe", Car.CarClass.Class4, 60000, false, true, ForcedUnlockMode.RewardedVideo),
        NewCar("Supercar", Car.CarClass.Class5, 120000, false),
        NewCar("DeliveryVan", Car.CarClass.Class2, 0, false, false),
        NewCar("PoliceSedan", Car.CarClass.Class2, 20000, true),
        NewCar("PoliceSUV", Car.CarClass.Class3, 45000, true, true, ForcedUnlockMode.ShareLink),
        NewCar("PoliceInterceptor", Car.CarClass.Class5, 140000, true),
    };

    private static CarGameSetting NewCar(string name, Car.CarClass carClass, int credits, bool isPoliceCar, bool selectable = true, ForcedUnlockMode forcedUnlockMode = ForcedUnlockMode.None)
    {
        return new CarGameSetting
        {
            name = name,
            carClass = carClass,
            credits = credits,
            isPoliceCar = isPoliceCar,
            selectable = selectable,
            forcedUnlockMode = forcedUnlockMode
        };
    }

    public static CarGameSetting[] GetCarSettings()
    {
        return cars.ToArray();
    }

    public static CarGameSetting GetCarSetting(string name)
    {
        return cars.FirstOrDefault(c => c.name == name);
    }

    public static bool HasCar()
    {
        return cars.Any(c => c.selectable && c.unlocked);
    }

    public static bool HasCivilCar()
    {
        return cars.Any(c => c.selectable && !c.isPoliceCar && c.unlocked);
    }

    public static bool HasPoliceCar()
    {
        return cars.Any(c => c.selectable && c.isPoliceCar && c.unlocked);
    }

    /// <summary>
    /// The saved selection; null when none is saved or the car is not owned.
    /// </summary>
    public static CarGameSetting GetSelectedCarSetting()
    {
        CarGameSetting setting = GetCarSetting(PlayerPrefsObject.selectedCar());
        return setting != null && setting.unlocked ? setting : null;
    }

    /// <summary>
    /// A random selectable car; with preferUnlocked, an owned one when any is owned.
    /// </summary>
    public static CarGameSetting GetRandomCarSetting(bool preferUnlocked = false)
    {
        CarGameSetting[] pool = Pick(c => true, preferUnlocked);
        if (pool.Length == 0)
            return null;

        MathHelper.SeedRandom();
        return pool[UnityEngine.Random.Range(0, pool.Length)];
    }

    /// <summary>
    /// The first selectable car of the table; with preferUnlocked, the first owned one when any is
    /// owned (else the first, so the garage still has a car to show).
    /// </summary>
    public static CarGameSetting GetFirstCarSetting(bool preferUnlocked)
    {
        return Pick(c => true, preferUnlocked).FirstOrDefault();
    }

    public static CarGameSetting GetFirstCivilCarSetting(bool preferUnlocked)
    {
        return Pick(c => !c.isPoliceCar, preferUnlocked).FirstOrDefault();
    }

    public static CarGameSetting GetFirstPoliceCarSetting(bool preferUnlocked)
    {
        return Pick(c => c.isPoliceCar, preferUnlocked).FirstOrDefault();
    }

    private static CarGameSetting[] Pick(Func<CarGameSetting, bool> kind, bool preferUnlocked)
    {
        CarGameSetting[] pool = cars.Where(c => c.selectable && kind(c)).ToArray();
        if (preferUnlocked && pool.Any(c => c.unlocked))
            pool = pool.Where(c => c.unlocked).ToArray();
        return pool;
    }

    /// <summary>
    /// The car a gift may give: the cheapest locked selectable car of the kinds asked for (civil,
    /// police) that the credits do not cover (one they cover is simply bought), skipping the first
    /// `skip` of them. forcedUnlockMode None takes any car; another mode only cars of that mode.
    /// </summary>
    public static CarGameSetting GetNextLockCarSettings(bool civil, bool police, int credits, int skip = 0, ForcedUnlockMode forcedUnlockMode = ForcedUnlockMode.None)
    {
        return cars
            .Where(c => c.selectable && !c.unlocked && c.credits > credits)
            .Where(c => c.isPoliceCar ? police : civil)
            .Where(c => forcedUnlockMode == ForcedUnlockMode.None || c.forcedUnlockMode == forcedUnlockMode)
            .OrderBy(c => c.credits)
            .Skip(Mathf.Max(skip, 0))
            .FirstOrDefault();
    }

    /// <summary>
    /// Saves the car as owned and returns its setting (null for an unknown name). Credits are the
    /// caller's business.
    /// </summary>
    public static CarGameSetting UnlockCar(string name)
    {
        CarGameSetting setting = GetCarSetting(name);
        if (setting == null)
            return null;

        PlayerPrefs.SetInt(unlockedKeyPrefix + name, 1);
        return setting;
    }
    #endregion

    #region Prefabs
    public static Car GetCarPrefab(string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;

        GameObject prefab = Resources.Load<GameObject>(carPrefabsPath + name);
        return prefab != null ? prefab.GetComponent<Car>() : null;
    }

    /// <summary>
    /// The saved selection when it is owned, else the first owned car (null when none is owned).
    /// </summary>
    public static Car GetSelectedCarPrefab()
    {
        return GetSelectedOrFirstPrefab(PlayerPrefsObject.selectedCar(), c => true);
    }

    public static Car GetSelectedCivilCarPrefab()
    {
        return GetSelectedOrFirstPrefab(PlayerPrefsObject.selectedCivilCar(), c => !c.isPoliceCar);
    }

    public static Car GetSelectedPoliceCarPrefab()
    {
        return GetSelectedOrFirstPrefab(PlayerPrefsObject.selectedPoliceCar(), c => c.isPoliceCar);
    }

    private static Car GetSelectedOrFirstPrefab(string selectedName, Func<CarGameSetting, bool> kind)
    {
        CarGameSetting setting = GetCarSetting(selectedName);
        if (setting == null || !setting.unlocked || !kind(setting))
            setting = cars.FirstOrDefault(c => c.selectable && c.unlocked && kind(c));

        return setting != null ? GetCarPrefab(setting.name) : null;
    }
    #endregion

    #region Levels
    /// <summary>
    /// The classes of the opponents at this level (0..1): the player's class and its neighbours,
    /// one class either side at level 0, widening to four at level 1; only classes of the table.
    /// </summary>
    public static Car.CarClass[] GetAllowedCarClasses(Car.CarClass carClass, float level)
    {
        int range = 1 + Mathf.RoundToInt(Mathf.Clamp01(level) * 3f);
        int playerClass = (int)carClass;

        return cars
            .Select(c => (int)c.carClass)
            .Distinct()
            .Where(c => Mathf.Abs(c - playerClass) <= range)
            .OrderBy(c => c)
            .Select(c => (Car.CarClass)c)
            .ToArray();
    }

    /// <summary>
    /// The level to play from the saved one: startingLevel (of 0..levels-1) before the first game,
    /// else one step up after a win and one down after a loss, within 0..levels-1. level is that
    /// step as 0..1, and the tire friction and force curve shape go from min to max with it.
    /// </summary>
    public static void GetLevel(GameLevel gameLevel, int levels, int startingLevel, float minTireFriction, float maxTireFriction, float minForceCurveShape, float maxForceCurveShape, out float level, out float tireFriction, out float forceCurveShape)
    {
        int maxIndex = Mathf.Max(levels - 1, 0);
        int index = startingLevel;
        float savedLevel;

        if (gameLevel != null && !string.IsNullOrEmpty(gameLevel.level)
            && float.TryParse(gameLevel.level.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out savedLevel))
        {
            index = Mathf.RoundToInt(Mathf.Clamp01(savedLevel) * maxIndex) + (gameLevel.won ? 1 : -1);
        }

        index = Mathf.Clamp(index, 0, maxIndex);
        level = maxIndex > 0 ? (float)index / maxIndex : 0f;
        tireFriction = Mathf.Lerp(minTireFriction, maxTireFriction, level);
        forceCurveShape = Mathf.Lerp(minForceCurveShape, maxForceCurveShape, level);
    }
    #endregion
}

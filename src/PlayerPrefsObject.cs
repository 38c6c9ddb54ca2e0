/*
 * Static typed accessors over PlayerPrefs-backed settings and statistics, routed through
 * PlayerPrefsHelper. Each accessor passes its nullable backing field on the shared instance by
 * reference to a GetSet helper, along with a key, the optional value and sometimes a default, and
 * returns the helper's result. Calling an accessor with no argument passes a null value. Most keys
 * go through FormatKey, while version, countryCode and volume use bare key strings. A few
 * accessors add clamping, and the rate-us prompt keeps its own counter with a negative sentinel.
 */
using UnityEngine;
using System;

public class PlayerPrefsObject : PlayerPrefsObjectBase<PlayerPrefsObject>
{
    protected string _version;
    public static string version(string value = null)
    {
        // The helper's result is trimmed and lowercased before it is returned, so " 1.2A " comes
        // back as "1.2a" whatever is stored.
        return PlayerPrefsHelper.GetSetStringProperty(ref instance._version, "version", value, string.Empty).Trim().ToLower();
    }

    protected string _countryCode;
    public static string countryCode(string value = null)
    {
        return PlayerPrefsHelper.GetSetStringProperty(ref instance._countryCode, "countryCode", value, string.Empty).Trim().ToLower();
    }

    protected float? _volume;
    public static float volume(float? value = null)
    {
        return PlayerPrefsHelper.GetSetFloatProperty(ref instance._volume, "volume", value, 1);
    }

    protected int? _sessions;
    public static int sessions(int? value = null)
    {
        return PlayerPrefsHelper.GetSetIntProperty(ref instance._sessions, FormatKey("sessions"), value);
    }

    protected DateTime? _lastSession;
    public static DateTime lastSession(DateTime? value = null)
    {
        // The session timestamps pass SystemHelper.minDateTime as their default.
        return PlayerPrefsHelper.GetSetDateTimeProperty(ref instance._lastSession, FormatKey("lastSession"), value, SystemHelper.minDateTime);
    }

    protected DateTime? _currentSession;
    public static DateTime currentSession(DateTime? value = null)
    {
        return PlayerPrefsHelper.GetSetDateTimeProperty(ref instance._currentSession, FormatKey("currentSession"), value, SystemHelper.minDateTime);
    }

    protected bool? _showRateUs;
    /// <summary>
    /// Counts calls and says whether this one should show the prompt. With isDone null, the stored
    /// counter advances from 1 to frequency and then wraps to 1, and a negative counter means the
    /// prompt is finished and yields false. Passing isDone true stores -1 to finish it, and false
    /// stores 1 to restart the cycle; both return false.
    /// </summary>
    public static bool showRateUs(int frequency = 10, bool? isDone = null)
    {
        if (isDone == null)
        {
            int showRateUsCnt = PlayerPrefsHelper.GetInt(FormatKey("showRateUsCnt"));

            if (showRateUsCnt < 0)
                return false;

            showRateUsCnt += 1;

            // With frequency 10 and a stored 0, calls give counters 1 to 9 (false), then 10
            // (true). The next call reaches 11, wraps to 1 and gives false.
            if (showRateUsCnt > frequency)
                showRateUsCnt = 1;

            PlayerPrefsHelper.SetInt(FormatKey("showRateUsCnt"), showRateUsCnt);

            return showRateUsCnt == frequency;
        }
        else
        {
            if (isDone == true)
            {
                PlayerPrefsHelper.SetInt(FormatKey("showRateUsCnt"), -1);
                return false;
            }
            else if (isDone == false)
            {
                PlayerPrefsHelper.SetInt(FormatKey("showRateUsCnt"), 1);
                return false;
            }
        }

        return false;
    }

    public static bool rateUsDone(bool? value = null)
    {
        // frequency is ignored when isDone is set, so 0 only fills the parameter. Passing true
        // leaves the counter at -1, and false leaves it at 1.
        if (value != null)
            showRateUs(0, value);

        int showRateUsCnt = PlayerPrefsHelper.GetInt(FormatKey("showRateUsCnt"));
        // Done means the negative sentinel written by showRateUs with isDone true.
        return showRateUsCnt < 0;
    }

    protected bool? _enableFog;
    public static bool enableFog(bool? value = null)
    {
        return PlayerPrefsHelper.GetSetBoolProperty(ref instance._enableFog, FormatKey("enableFog"), value);
    }


    protected bool? _enableShadows;
    public static bool enableShadows(bool? value = null)
    {
        return PlayerPrefsHelper.GetSetBoolProperty(ref instance._enableShadows, FormatKey("enableShadows"), value);
    }

    protected bool? _enableMipmaps;
    public static bool enableMipmaps(bool? value = null)
    {
        return PlayerPrefsHelper.GetSetBoolProperty(ref instance._enableMipmaps, FormatKey("enableMipmaps"), value);
    }

    protected bool? _enableFX;
    public static bool enableFX(bool? value = null)
    {
        return PlayerPrefsHelper.GetSetBoolProperty(ref instance._enableFX, FormatKey("enableFX"), value);
    }

    /// <summary>
    /// The prefix this class returns to its base is empty.
    /// </summary>
    protected override string GetFormattedPrefix()
    {
        return string.Empty;
    }

    protected float? _elapsedTime;
    public static float elapsedTime(float? value = null)
    {
        return PlayerPrefsHelper.GetSetFloatProperty(ref instance._elapsedTime, FormatKey("elapsedTime"), value);
    }

    protected float? _totalDistance;
    public static float totalDistance(float? value = null)
    {
        return PlayerPrefsHelper.GetSetFloatProperty(ref instance._totalDistance, FormatKey("totalDistance"), value);
    }


    // CHASE

    protected float? _chaseElapsedTime;
    public static float chaseElapsedTime(float? value = null)
    {
        return PlayerPrefsHelper.GetSetFloatProperty(ref instance._chaseElapsedTime, FormatKey("chaseElapsedTime"), value);
    }

    protected float? _distanceInChase;
    public static float distanceInChase(float? value = null)
    {
        return PlayerPrefsHelper.GetSetFloatProperty(ref instance._distanceInChase, FormatKey("distanceInChase"), value);
    }

    protected int? _thief_mode_chase_count;
    public static int thief_mode_chase_count(int? value = null)
    {
        return PlayerPrefsHelper.GetSetIntProperty(ref instance._thief_mode_chase_count, FormatKey("thief_mode_chase_count"), value);
    }

    protected int? _thief_mode_won_count;
    public static int thief_mode_won_count(int? value = null)
    {
        return PlayerPrefsHelper.GetSetIntProperty(ref instance._thief_mode_won_count, FormatKey("thief_mode_won_count"), value);
    }

    protected int? _police_mode_chase_count;
    public static int police_mode_chase_count(int? value = null)
    {
        // The key strings for both police_mode counts end with a space. Saved values live under
        // exactly these strings, so editing them would read other keys.
        return PlayerPrefsHelper.GetSetIntProperty(ref instance._police_mode_chase_count, FormatKey("police_mode_chase_count "), value);
    }

    protected int? _police_mode_won_count;
    public static int police_mode_won_count(int? value = null)
    {
        return PlayerPrefsHelper.GetSetIntProperty(ref instance._police_mode_won_count, FormatKey("police_mode_won_count "), value);
    }

    protected float? _fastestEscape;
    public static float fastestEscape(float? value = null)
    {
        // Defaults to float.MaxValue, the largest float, so any finite escape time is smaller than
        // the unset value.
        return PlayerPrefsHelper.GetSetFloatProperty(ref instance._fastestEscape, FormatKey("fastestEscape"), value, float.MaxValue);
    }

    protected float? _longerChaseTime;
    public static float longerChaseTime(float? value = null)
    {
        return PlayerPrefsHelper.GetSetFloatProperty(ref instance._longerChaseTime, FormatKey("longerChaseTime"), value);
    }



    protected int? _steeringMode;
    public static VehicleETCInput.SteeringMode steeringMode(VehicleETCInput.SteeringMode? value = null)
    {
        // Writes and reads are both clamped to 0..1, so the enum cast only sees 0 or 1. A mode
        // cast from 5 is stored as 1, and a stored -3 reads as 0.
        int? newValue = null;

        if (value != null)
            newValue = Mathf.Clamp((int)value.Value, 0, 1);

        return (VehicleETCInput.SteeringMode)Mathf.Clamp(PlayerPrefsHelper.GetSetIntProperty(ref instance._steeringMode, FormatKey("steeringMode"), newValue), 0, 1);
    }

    protected int? _unit;
    public static int unit(int? value = null)
    {
        return PlayerPrefsHelper.GetSetIntProperty(ref instance._unit, FormatKey("unit"), value);
    }


    protected string _selectedCar;
    public static string selectedCar(string value = null)
    {
        return PlayerPrefsHelper.GetSetStringProperty(ref instance._selectedCar, FormatKey("selectedCar"), value);
    }

    protected string _selectedCivilCar;
    public static string selectedCivilCar(string value = null)
    {
        return PlayerPrefsHelper.GetSetStringProperty(ref instance._selectedCivilCar, FormatKey("selectedCivilCar"), value);
    }

    protected string _selectedPoliceCar;
    public static string selectedPoliceCar(string value = null)
    {
        return PlayerPrefsHelper.GetSetStringProperty(ref instance._selectedPoliceCar, FormatKey("selectedPoliceCar"), value);
    }

    protected int? _policeModeLevel;
    public static int policeModeLevel(int? value = null)
    {
        return PlayerPrefsHelper.GetSetIntProperty(ref instance._policeModeLevel, FormatKey("policeModeLevel"), value);
    }

    protected int? _credits;
    public static int credits(int? value = null)
    {
        // Negative amounts are passed on as 0, so credits(-50) writes 0. When the key is unset,
        // the default is GameSettings.startingCredits.
        if (value != null)
            value = Mathf.Clamp(value.Value, 0, int.MaxValue);

        return PlayerPrefsHelper.GetSetIntProperty(ref instance._credits, FormatKey("credits"), value, GameSettings.startingCredits);
    }

    protected DateTime? _lastShareGift;
    public static DateTime lastShareGift(DateTime? value = null)
    {
        return PlayerPrefsHelper.GetSetDateTimeProperty(ref instance._lastShareGift, FormatKey("lastShareGift"), value, SystemHelper.minDateTime);
    }

    protected int? _rewardedVideoGiftCarCnt;
    public static int rewardedVideoGiftCarCnt(int? value = null)
    {
        return PlayerPrefsHelper.GetSetIntProperty(ref instance._rewardedVideoGiftCarCnt, FormatKey("rewardedVideoGiftCarCnt"), value);
    }

    protected bool? _enableMap;
    public static bool enableMap(bool? value = null)
    {
        // The default is given as false here, while the other bool accessors pass none and rely on
        // the helper's own.
        return PlayerPrefsHelper.GetSetBoolProperty(ref instance._enableMap, FormatKey("enableMap"), value, false);
    }

    protected bool? _enableGauge;
    public static bool enableGauge(bool? value = null)
    {
        return PlayerPrefsHelper.GetSetBoolProperty(ref instance._enableGauge, FormatKey("enableGauge"), value);
    }


    protected float? _tractionControl;
    public static float tractionControl(float? value = null)
    {
        // The driving-assist accessors carry their own defaults: 0.86 here, 0.9 for brake assist,
        // 0.6 for steering limit and 0.5 for steering assist.
        return PlayerPrefsHelper.GetSetFloatProperty(ref instance._tractionControl, FormatKey("tractionControl"), value, 0.86f);
    }

    protected float? _brakeAssist;
    public static float brakeAssist(float? value = null)
    {
        return PlayerPrefsHelper.GetSetFloatProperty(ref instance._brakeAssist, FormatKey("brakeAssist"), value, 0.9f);
    }

    protected float? _steeringLimit;
    public static float steeringLimit(float? value = null)
    {
        return PlayerPrefsHelper.GetSetFloatProperty(ref instance._steeringLimit, FormatKey("steeringLimit"), value, 0.6f);
    }

    protected float? _steeringAssist;
    public static float steeringAssist(float? value = null)
    {
        return PlayerPrefsHelper.GetSetFloatProperty(ref instance._steeringAssist, FormatKey("steeringAssist"), value, 0.5f);
    }
}

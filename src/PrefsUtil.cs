/*
 * Exposes saved settings as static properties. Each getter returns the stored value, or a fixed
 * default when none is saved, and each setter writes it back. Booleans go through PlayerPrefsX,
 * while numbers and strings use PlayerPrefs directly. Keys are either a Kies member name or a
 * literal string, so renaming either makes earlier saved values unreachable and the default
 * returns. No setter calls PlayerPrefs.Save.
 */
using UnityEngine;

public static class PrefsUtil
{
    /// <summary>
    /// Only member names matter, because ToString() yields the name used as the stored key; members
    /// can be reordered but not renamed without losing settings.
    /// </summary>
    private enum Kies
    {
        Sound,
        AwardMovie,
        PassWord,
        SindleModeDescription,
        MatchModeDescription,
        OuterSensor,
        DartsInterval,

        BlockKingSound,
        BlockKingMusic,

        AutoChange
    }

    /// <summary>
    /// Block King Sound
    /// </summary>
    public static bool BlockKingSoundEnable
    {
        get
        {
            return PlayerPrefsX.GetBool(Kies.BlockKingSound.ToString(), true);
        }
        set
        {
            PlayerPrefsX.SetBool(Kies.BlockKingSound.ToString(), value);
        }
    }

    public static bool BlockKingMusicEnable
    {
        get
        {
            return PlayerPrefsX.GetBool(Kies.BlockKingMusic.ToString(), true);
        }
        set
        {
            PlayerPrefsX.SetBool(Kies.BlockKingMusic.ToString(), value);
        }
    }
    /// <summary>
    /// Movie
    /// </summary>
    public static bool AwardMovieEnable
    {
        get
        {
            // MoviePlayerUtil checks this before spawning any movie; it defaults to true.
            return PlayerPrefsX.GetBool(Kies.AwardMovie.ToString(), true);
        }
        set
        {
            PlayerPrefsX.SetBool(Kies.AwardMovie.ToString(), value);
        }
    }



    /// <summary>
    /// Bravura Bullを分割する
    /// </summary>
    public static bool MSEPARATEBULLEnable
    {
        get
        {
            // A literal key rather than a Kies member; off by default.
            return PlayerPrefsX.GetBool("MSEPARATEBULL", false);
        }
        set
        {
            PlayerPrefsX.SetBool("MSEPARATEBULL", value);
        }
    }
    public static bool AutoChangeEnable
    {
        get
        {
            return PlayerPrefsX.GetBool("AUTOCHANGE", false);
        }
        set
        {
            PlayerPrefsX.SetBool("AUTOCHANGE", value);
        }
    }

    public static int AutoChangeInterval
    {
        get
        {
            // The key comes from Kies.AutoChange, while AutoChangeEnable uses the literal
            // "AUTOCHANGE"; the default is 6.
            return PlayerPrefs.GetInt(Kies.AutoChange.ToString(), 6);
        }
        set
        {
            PlayerPrefs.SetInt(Kies.AutoChange.ToString(), value);
        }
    }

    public static bool RealTimeStatsEnable
    {
        get
        {
            return PlayerPrefsX.GetBool("REALTIMESTATS", true);
        }
        set
        {
            PlayerPrefsX.SetBool("REALTIMESTATS", value);
        }
    }


    public static int OuterSensorIndex
    {
        get
        {
            // Defaults to index 4 when nothing is saved, as DartsIntervalIndex also does.
            return PlayerPrefs.GetInt(Kies.OuterSensor.ToString(), 4);
        }
        set
        {
            PlayerPrefs.SetInt(Kies.OuterSensor.ToString(), value);
        }
    }

    public static int DartsIntervalIndex
    {
        get
        {
            return PlayerPrefs.GetInt(Kies.DartsInterval.ToString(), 4);
        }
        set
        {
            PlayerPrefs.SetInt(Kies.DartsInterval.ToString(), value);
        }
    }

    /// <summary>
    /// HUE
    /// </summary>


    public static bool HueAutoConnect
    {
        get
        {
            return PlayerPrefsX.GetBool("HueAutoConnect", false);
        }
        set
        {
            PlayerPrefsX.SetBool("HueAutoConnect", value);
        }
    }

    public static bool IphoneXSupported
    {
        get
        {
            return PlayerPrefsX.GetBool("IphoneXSupported", false);
        }
        set
        {
            PlayerPrefsX.SetBool("IphoneXSupported", value);
        }
    }

    public static string HueIp
    {
        get
        {
            // HueIp and GetHueIp are stored under separate keys, "hueIp" and "gethueIp", and both
            // read as empty when unset.
            return PlayerPrefs.GetString("hueIp", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("hueIp", value);
        }
    }

    public static string GetHueIp
    {
        get
        {
            return PlayerPrefs.GetString("gethueIp", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("gethueIp", value);
        }
    }

    /// <summary>
    /// LED
    /// </summary>
    public static bool LEDSettingEnable
    {
        get
        {
            return PlayerPrefsX.GetBool("USE_LEDSETTING", false);
        }
        set
        {
            PlayerPrefsX.SetBool("USE_LEDSETTING", value);
        }
    }

    /// <summary>
    /// Mattless
    /// </summary>
    public static bool MattlessSettingEnable
    {
        get
        {
            return PlayerPrefsX.GetBool("USE_MATTLESS_SETTING", false);
        }
        set
        {
            PlayerPrefsX.SetBool("USE_MATTLESS_SETTING", value);
        }
    }
    /// <summary>
    /// One flag per online game code, keyed by the code's integer value; e.g. a code of value 3
    /// reads "online_AutoHandicap_3". Changing an enum value moves the setting to another key.
    /// Defaults to false.
    /// </summary>
    public static bool IsAutoHandicapNative(TeldaDor.GameJudge.OnlineGameCode gameCode)
    {
        return PlayerPrefsX.GetBool("online_AutoHandicap_" + ((int)gameCode).ToString(), false);
    }

    /// <summary>
    /// Writes the same per-code key that IsAutoHandicapNative reads.
    /// </summary>
    public static void SetAutoHandicapNative(TeldaDor.GameJudge.OnlineGameCode gameCode, bool val)
    {
        PlayerPrefsX.SetBool("online_AutoHandicap_" + ((int)gameCode).ToString(), val);
    }

    public static bool IsBoardOpened
    {
        get
        {
            // The virtual board and opening default to on, blur to off and all-blur to on.
            return PlayerPrefsX.GetBool("Online_Virtual_Board", true);
        }
        set
        {
            PlayerPrefsX.SetBool("Online_Virtual_Board", value);
        }
    }

    public static bool IsOpeningOpened
    {
        get
        {
            return PlayerPrefsX.GetBool("Online_Opening", true);
        }
        set
        {
            PlayerPrefsX.SetBool("Online_Opening", value);
        }
    }

    public static bool IsBlurOpened
    {
        get
        {
            return PlayerPrefsX.GetBool("Online_Camera_Blur", false);
        }
        set
        {
            PlayerPrefsX.SetBool("Online_Camera_Blur", value);
        }
    }

    public static bool IsAllBlur
    {
        get
        {
            return PlayerPrefsX.GetBool("Online_Camera_All_Blur", true);
        }
        set
        {
            PlayerPrefsX.SetBool("Online_Camera_All_Blur", value);
        }
    }

    public static bool ShowOnlineSplash
    {
        get
        {
            // The stored key is "OnlineVideoNoNeed", but the value is returned exactly as stored,
            // defaulting to true.
            return PlayerPrefsX.GetBool("OnlineVideoNoNeed", true);
        }
        set
        {
            PlayerPrefsX.SetBool("OnlineVideoNoNeed",value);
        }
    }

    public static string OnlineGameServerIp
    {
        get
        {
            // Empty when no server has been saved.
            return PlayerPrefs.GetString("OnlineGameServerIp", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("OnlineGameServerIp", value);
        }
    }

    public static string OnlineGameServerName
    {
        get
        {
            return PlayerPrefs.GetString("OnlineGameServerName", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("OnlineGameServerName", value);
        }
    }
}

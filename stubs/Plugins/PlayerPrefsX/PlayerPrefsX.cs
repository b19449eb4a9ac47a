// Stand-in for the community PlayerPrefsX ("ArrayPrefs") script: booleans stored as ints through UnityEngine.PlayerPrefs.
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
        return true;
    }

    public static bool GetBool(string name, bool defaultValue)
    {
        if (!PlayerPrefs.HasKey(name))
        {
            return defaultValue;
        }
        return PlayerPrefs.GetInt(name) == 1;
    }
}

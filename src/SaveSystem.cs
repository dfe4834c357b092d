using UnityEngine;

/// <summary>
/// Thin static layer over PlayerPrefs: whole numbers through Save/Load, floats through
/// SaveSpecial/LoadSpecial. A key never saved loads as 0 unless a default is given.
/// </summary>
public static class SaveSystem
{
    public static void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static int Load(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static int Load(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SaveSpecial(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static float LoadSpecial(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }
}

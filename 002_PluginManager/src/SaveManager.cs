/*
 * Thin static wrappers that read and write saved values under string keys, each returning the
 * given default when the key is absent.
 */
using UnityEngine;

/// <summary>
/// Saved values over PlayerPrefs; a bool is kept as an int, non-zero meaning true.
/// </summary>
public static class SaveManager
{
    /// <summary>
    /// The default is an int, so 0 gives false and any other number gives true; for example,
    /// GetBool(key, 1) on an absent key returns true.
    /// </summary>
    public static bool GetBool(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue) != 0;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }
}

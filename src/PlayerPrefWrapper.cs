/*
 * Wraps the PlayerPrefs keys for the saved dragon: two flags and two colour indices, all through
 * static methods.
 */
using UnityEngine;

public class PlayerPrefWrapper : MonoBehaviour
{
    static readonly string isInitializedName = "isInitialized";
    static readonly string wasEggCrackedName = "wasEggCracked";
    static readonly string eyesColorIndexName = "dragonEyesIndex";
    static readonly string bodyColorIndexName = "dragonBodyIndex";

    /// <summary>
    /// Flags are stored by key presence. The value 1 written by the setters is never read, and no
    /// method here removes a key.
    /// </summary>
    public static bool WasEggCracked()
    {
        return PlayerPrefs.HasKey(wasEggCrackedName);
    }

    public static void SetEggCracked()
    {
        PlayerPrefs.SetInt(wasEggCrackedName, 1);
    }

    public static bool IsInitialized()
    {
        return PlayerPrefs.HasKey(isInitializedName);
    }

    public static void SetIsInitialized()
    {
        PlayerPrefs.SetInt(isInitializedName, 1);
    }

    public static void SetEyesColorIndex(int eyesColor)
    {
        PlayerPrefs.SetInt(eyesColorIndexName, eyesColor);
    }

    public static void SetBodyColorIndex(int bodyColor)
    {
        PlayerPrefs.SetInt(bodyColorIndexName, bodyColor);
    }

    /// <summary>
    /// PlayerPrefs returns 0 when a key is absent, so these getters read 0 before EggSaver has run.
    /// </summary>
    public static int GetEyesColorIndex()
    {
        return PlayerPrefs.GetInt(eyesColorIndexName);
    }

    public static int GetBodyColorIndex()
    {
        return PlayerPrefs.GetInt(bodyColorIndexName);
    }
}

/*
 * Wraps PlayerPrefs under fixed keys: the furthest level reached, the music volume, the epilepsy
 * flag and running totals. The totals only grow through the add calls.
 */
using UnityEngine;

/// <summary>
/// The saved progress, settings and stat totals.
/// </summary>
public static class PlayerPrefsController
{
    const string CURRENT_LEVEL_KEY = "current level";
    const string MUSIC_VOLUME_KEY = "music volume";
    const string EPILEPSY_KEY = "epilepsy";
    const string TIME_SURVIVED_KEY = "time survived";

    public static int GetCurrentLevel()
    {
        // A level never saved reads as 0.
        return PlayerPrefs.GetInt(CURRENT_LEVEL_KEY);
    }

    /// <summary>
    /// Keeps the furthest level reached, so replaying an earlier one locks nothing.
    /// </summary>
    public static void SetCurrentLevel(int level)
    {
        // With 3 saved, SetCurrentLevel(2) keeps 3, while SetCurrentLevel(4) saves 4.
        if (level > GetCurrentLevel())
        {
            PlayerPrefs.SetInt(CURRENT_LEVEL_KEY, level);
        }
    }

    public static float GetMusicVolume()
    {
        // Reads 0.8 until a volume is saved.
        return PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, 0.8f);
    }

    public static void SetMusicVolume(float volume)
    {
        PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, volume);
    }

    public static bool GetEpilepsy()
    {
        // Stored as 1 or 0, since PlayerPrefs has no bool; any value other than 1 reads as false.
        return PlayerPrefs.GetInt(EPILEPSY_KEY) == 1;
    }

    public static void SetEpilepsy(bool colourOnly)
    {
        PlayerPrefs.SetInt(EPILEPSY_KEY, colourOnly ? 1 : 0);
    }

    public static void AddToDreadGenerated(int amount) { AddTo("dread generated", amount); }
    public static void AddToDreadSpent(int amount) { AddTo("dread spent", amount); }
    public static void AddToDamageDone(int amount) { AddTo("damage done", amount); }
    public static void AddToDamageTaken(int amount) { AddTo("damage taken", amount); }
    public static void AddToBonesThrown(int amount) { AddTo("bones thrown", amount); }
    public static void AddToAttackersKilled(int amount) { AddTo("attackers killed", amount); }
    public static void AddToDefendersDied(int amount) { AddTo("defenders died", amount); }
    public static void AddToHighScore(int amount) { AddTo("high score", amount); }
    public static void AddToWavesCleared(int amount) { AddTo("waves cleared", amount); }

    public static void AddToTimeSurvived(float seconds)
    {
        // Read, add, write: a total never saved counts from 0.
        PlayerPrefs.SetFloat(TIME_SURVIVED_KEY, PlayerPrefs.GetFloat(TIME_SURVIVED_KEY) + seconds);
    }

    private static void AddTo(string key, int amount)
    {
        // Each key string is its own saved total, so renaming one of the strings above starts that
        // total over from 0.
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + amount);
    }
}

using UnityEngine;

public static class SaveData
{
    public enum Key { Coins, life, AbilityTier, LevelReached, PartUnlock }

    // There is no cloud save: cloudData and overwriteCloud keep their place in the calls only.
    public static string GetString(Key key, string defaultValue = "0", string subKey = "", bool cloudData = false, bool overwriteCloud = false)
    {
        return PlayerPrefs.GetString(key.ToString() + subKey, defaultValue);
    }

    public static void SetString(Key key, string value, string subKey = "", bool cloudData = false, bool overwriteCloud = false)
    {
        PlayerPrefs.SetString(key.ToString() + subKey, value);
    }
}

// Stand-in for UnityEngine.PlayerPrefs (Unity engine API): a text file (PLAYERPREFS_FILE) of escaped key<TAB>value lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine;

public static class PlayerPrefs
{
    static string loadedPath;
    static readonly Dictionary<string, string> values = new();

    static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p != "" ? p : "playerprefs.txt";

    static Dictionary<string, string> Values
    {
        get
        {
            string path = System.IO.Path.GetFullPath(Path);
            if (path != loadedPath)
            {
                loadedPath = path;
                values.Clear();
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0)
                        {
                            values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                    }
                }
            }
            return values;
        }
    }

    static void Set(string key, string value)
    {
        Values[key] = value;
        // Each setter rewrites the whole file at once, while Unity keeps changes in memory until
        // Save is called or the application quits.
        Save();
    }

    public static void Save()
    {
        var sb = new StringBuilder();
        foreach (var kv in Values)
        {
            sb.Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(Uri.EscapeDataString(kv.Value)).Append('\n');
        }
        File.WriteAllText(loadedPath, sb.ToString());
    }

    public static void SetString(string key, string value) => Set(key, value ?? "");

    public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));

    public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;

    public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;

    public static void DeleteAll()
    {
        Values.Clear();
        Save();
    }
}

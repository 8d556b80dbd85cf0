// Loads a scene of the host example in a fresh engine, with a PlayerPrefs file of its own, and plays typed commands on it.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play
{
    public readonly string Prefs;

    public Play(string scene, string prefs = null)
    {
        // Each Play gets a fresh prefs file unless one is passed, so passing another Play's Prefs
        // acts like a restart with the same saved data.
        Prefs = prefs ?? Path.GetTempFileName();
        // This is set before the reset and the scene load, so the loaded scene reads and writes
        // this file.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Prefs);
        Host.Reset();
        Scenes.Register();
        Host.LoadScene(scene);
    }

    // runs the commands and returns what they printed
    public string Do(params string[] lines)
    {
        var printed = new StringWriter();
        TextWriter before = Console.Out;
        Console.SetOut(printed);
        try
        {
            foreach (string line in lines)
            {
                Commands.Run(line);
            }
        }
        finally
        {
            // Console output is restored in finally, so a throwing command does not leave output
            // captured for later tests.
            Console.SetOut(before);
        }
        return printed.ToString();
    }

    public object Get(string objectName, string component, string member)
    {
        return Commands.Get(objectName, component, member);
    }

    public string Text(string objectName)
    {
        return (string)Get(objectName, "Text", "text");
    }

    public bool Active(string objectName)
    {
        return Host.Find(objectName).activeSelf;
    }
}

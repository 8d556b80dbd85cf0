// The host example: registers the scenes and the project's layers, loads SCENE, then plays it from the commands read on
// standard input, one a line, as Unity would run the game (see README.md for the commands).
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: Example SCENE   (SCENE: " + string.Join(", ", Scenes.Names) + ")");
            return 2;
        }
        Scenes.Register();
        Host.LoadScene(args[0]);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
        return 0;
    }
}

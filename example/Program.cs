using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game: loads the GamePlay scene and reads one command a line from standard input. The
/// saved data lives in the folder given as the first argument, else in BALLRUNNER_DATA, else in the
/// user's local data folder.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("BALLRUNNER_DATA")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ballrunner");
        Scenes.Setup(data);
        Engine.LoadScene("GamePlay");
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.Write(Host.Run(line));
    }
}

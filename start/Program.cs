/*
 * The start: reads the saved PlayerPrefs, loads the game scene, or the SDK demo panel with "sdk",
 * then reads a command a line and answers each with a status line.
 */
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Frames.KeepPrefsIn(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Drift", "PlayerPrefs.json"));
        Scenes.Open(args.Length > 0 && args[0] == "sdk" ? Scenes.Sdk : Scenes.Game);
        Console.WriteLine("commands: wait S | down [X Y] | up | key NAME | click NAME | drag NAME");
        Console.WriteLine(Driver.Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine(Driver.Do(line));
            }
        }
    }
}

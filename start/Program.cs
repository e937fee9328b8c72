/*
 * The start: loads the game scene, or the SDK demo panel with "sdk", then reads a command a line
 * and answers each with a status line.
 */
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Open(args.Length > 0 && args[0] == "sdk" ? Scenes.Sdk : Scenes.Game);
        Console.WriteLine("commands: wait S | down [X Y] | up | key NAME | click NAME");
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

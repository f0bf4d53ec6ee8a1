/*
 * Runs the game as a console program. It reads options in name and value pairs, sets up the game
 * and routes engine events to standard output. It then loads the starting scene and hands each
 * line of standard input to Game.Run until input ends.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays the game from the splash screen (or --scene), one typed command a line on
/// standard input, and prints what the game reports as it happens.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "SplashScreen";
        string prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-prefs");
        RuntimePlatform platform = RuntimePlatform.WindowsWebPlayer;
        int width = 1024, height = 768;
        int? seed = null;
        // Options are read in pairs, so a last argument without a value is skipped. An unknown
        // name ends the program with exit code 2. Bad numbers from int.Parse are not caught here.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--scene": scene = args[i + 1]; break;
                // The platform name is matched without regard to case, so "iphoneplayer" selects
                // IPhonePlayer.
                case "--platform": platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1], true); break;
                case "--prefs": prefs = args[i + 1]; break;
                case "--seed": seed = int.Parse(args[i + 1]); break;
                case "--screen":
                    // "--screen 800x600" splits into width 800 and height 600.
                    string[] size = args[i + 1].Split('x');
                    width = int.Parse(size[0]);
                    height = int.Parse(size[1]);
                    break;
                default:
                    Console.Error.WriteLine("Unknown option " + args[i]);
                    return 2;
            }
        }
        Game.Setup(prefs, platform, width, height, seed);
        // Output is set before Start, so the first scene's LoadLevel line is printed.
        Engine.Output = Console.WriteLine;
        Game.Start(scene);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Game.Run(line);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + e.Message);
            }
        }
        return 0;
    }
}

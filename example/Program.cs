using System;
using System.IO;

/// <summary>
/// Starts the game at MainMenu and plays the commands from standard input, or from the file named
/// after "--". PlayerPrefs live in game.prefs and the game's log in player.log, in the working folder.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        Host host = new Host("game.prefs", "player.log");
        Console.WriteLine(host.Run("show"));
        string line;
        while (!host.Quit && (line = input.ReadLine()) != null)
        {
            if (args.Length > 0) Console.WriteLine("> " + line);
            string output = host.Run(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
        host.Run("quit");
        return 0;
    }
}

// The game's start: dotnet run --project host -- DATA_FOLDER < commands.txt
using System;

public static class Program
{
    /// <summary>
    /// Returns 2 when no data folder is given; otherwise the game starts in that folder and returns
    /// 0 once standard input is used up.
    /// </summary>
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: dotnet run --project host -- DATA_FOLDER < commands.txt");
            Console.Error.WriteLine("  DATA_FOLDER holds PlayerPrefs, save files and screenshots; run again with it to continue the game.");
            return 2;
        }
        Game.Start(args[0]);
        // Afterwards the app goes to the background, which saves, then quits.
        Game.RunAll(Console.In);
        return 0;
    }
}

// Base of the tests: each test starts the game as the host does, in a fresh data folder, and drives
// it with the host's own commands. The engine's statics are shared, so tests do not run in parallel.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    /// <summary>Every line the host and the stand-ins printed (commands, HUD, sounds, triggers, ...).</summary>
    protected readonly List<string> Printed = new List<string>();
    protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        EngineHost.Print = Printed.Add;
        Game.Start(DataFolder);
    }

    /// <summary>Runs host command lines, e.g. Run("click GUI.SellPower", "wait 2").</summary>
    protected void Run(params string[] lines)
    {
        foreach (var line in lines)
            Game.Run(line);
    }

    /// <summary>The app goes to the background and quits, then starts again on the same data folder.</summary>
    protected void Restart()
    {
        Game.End();
        Game.Start(DataFolder);
    }

    protected static T Get<T>() where T : Component
    {
        return Scene.Get<T>();
    }

    protected static StatsManager Stats { get { return Scene.Get<StatsManager>(); } }

    protected bool WasPrinted(string text)
    {
        return Printed.Exists(l => l.Contains(text));
    }

    public void Dispose()
    {
        EngineHost.Reset();
        EngineHost.Print = Console.WriteLine;
        if (Directory.Exists(DataFolder))
            Directory.Delete(DataFolder, true);
    }
}

// Test harness: runs the game in-process on the engine stand-in, as play/ does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class GameRun
{
    /// <summary>A new, empty PlayerPrefs file for one test.</summary>
    public static string NewSave()
    {
        string dir = Path.Combine(Path.GetTempPath(), "archery-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return Path.Combine(dir, "PlayerPrefs.txt");
    }

    /// <summary>A new save with the tutorial passed.</summary>
    public static string PassedSave()
    {
        string save = NewSave();
        PlayerPrefs.FilePath = save;
        PlayerPrefs.SetString("IsPassTutorial", "true");
        return save;
    }

    /// <summary>A passed save with stages 1..cleared won at 3 stars.</summary>
    public static string ClearedSave(int cleared)
    {
        string save = PassedSave();
        PlayerPrefs.SetString("ChallengeMissionData", string.Join("_", Enumerable.Repeat("3", cleared)));
        return save;
    }

    public static PlayerData Data
    {
        get { return SaveManager._inst.playerData; }
    }

    /// <summary>A fresh scene holding just GameMain on the given save, run for a second.</summary>
    public static void Start(string save)
    {
        EngineHost.Reset();
        // The scene is cleared without OnDisable: drop the static subscriptions of the last game.
        ClearStaticEvents(typeof(GameMain));
        ClearStaticEvents(typeof(MoPubManager));
        PlayerPrefs.FilePath = save;
        EngineHost.DataPath = Path.Combine(Path.GetDirectoryName(save), "Data");
        new GameObject("GameMain").AddComponent<GameMain>();
        // As play/ does: the stats posts go to the local stand-in of their endpoint.
        SaveManager._inst.debugProxyAddress = StatsEndpoint.Start();
        EngineHost.Run(1f);
    }

    /// <summary>Starts on the save and clicks the title through to the main menu.</summary>
    public static void StartToMenu(string save)
    {
        Start(save);
        Click("GaGameTitle");
        EngineHost.Run(2f);
    }

    public static void Click(string nameOrPath, float wait = 0.5f)
    {
        Assert.True(EngineHost.Click(nameOrPath), "click " + nameOrPath);
        EngineHost.Run(wait);
    }

    /// <summary>The stage's map button, then PLAY.</summary>
    public static void PlayStage(string button, float wait = 4f)
    {
        Click(button, 1f);
        Click("SMD_BtnPlay", wait);
    }

    /// <summary>Press, hold through the draw, aim with each (dx, dy) of the mouse axes for its seconds, let go, wait.</summary>
    public static void Shoot(float after, params (float dx, float dy, float seconds)[] aims)
    {
        EngineHost.Press();
        EngineHost.Run(3f);
        Assert.Equal(PlayerState.Aim, Player._inst.CurPlayerState);
        foreach (var a in aims)
        {
            EngineHost.Move(a.dx, a.dy);
            EngineHost.Run(a.seconds);
        }
        EngineHost.Move(0, 0);
        EngineHost.Release();
        EngineHost.Run(after);
    }

    /// <summary>The game's log lines while action runs.</summary>
    public static List<string> Logs(Action action)
    {
        List<string> lines = new List<string>();
        Application.LogCallback add = (text, stack, type) => lines.Add(type + " " + text);
        Application.logMessageReceived += add;
        try { action(); }
        finally { Application.logMessageReceived -= add; }
        return lines;
    }

    private static void ClearStaticEvents(Type type)
    {
        foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
        {
            if (typeof(Delegate).IsAssignableFrom(f.FieldType))
            {
                f.SetValue(null, null);
            }
        }
    }
}

/*
 * Runs the game from a script on standard input. It first reads the --prefs and --data option
 * pairs, adds GameMain, points SaveManager's proxy at the address StatsEndpoint.Start returns, and
 * steps the engine once by 1/30 s. Each non-blank line not starting with # then goes to Run, which
 * maps its first word to an EngineHost call. Quit or end of input stops the loop, and a failing
 * command is reported on standard error without stopping the rest.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part: a scene holding just GameMain, then one command per line from standard input.
/// Options: --prefs FILE (else env PLAYERPREFS_FILE, else ./PlayerPrefs.txt) and --data FOLDER
/// (Application.dataPath; else env GAME_DATA_PATH, else ./Data).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Arguments are read in pairs, so an unknown flag also skips its value, and a flag left
        // without a value is ignored.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs")
            {
                PlayerPrefs.FilePath = args[i + 1];
            }
            else if (args[i] == "--data")
            {
                EngineHost.DataPath = args[i + 1];
            }
        }

        // GameMain's Awake creates SaveManager, so this must come before SaveManager._inst is read
        // below.
        new GameObject("GameMain").AddComponent<GameMain>();
        // The stats posts go to the local stand-in of their endpoint (SaveManager's own proxy setting).
        SaveManager._inst.debugProxyAddress = StatsEndpoint.Start();
        EngineHost.Step(1f / 30f);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            try
            {
                if (!Run(line))
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("bad command '" + line + "': " + ex.Message);
            }
        }
    }

    /// <summary>Runs one command; false for quit.</summary>
    private static bool Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // rest keeps everything after the first word, inner spaces included: "click Play Button"
        // passes "Play Button".
        string rest = line.Substring(w[0].Length).Trim();
        switch (w[0])
        {
            case "wait":
                EngineHost.Run(Number(rest));
                break;
            case "click":
                EngineHost.Click(rest);
                break;
            case "key":
                EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                break;
            case "press":
                // The button index is optional and defaults to 0.
                EngineHost.Press(w.Length > 1 ? int.Parse(w[1]) : 0);
                break;
            case "release":
                EngineHost.Release(w.Length > 1 ? int.Parse(w[1]) : 0);
                break;
            case "type":
                // For "type Field hello world", w[1] is "Field" and the text is "hello world".
                EngineHost.Type(w[1], rest.Substring(w[1].Length).Trim());
                break;
            case "move":
                EngineHost.Move(Number(w[1]), Number(w[2]));
                break;
            case "show":
                Console.Write(EngineHost.Show());
                break;
            case "where":
                Console.WriteLine(EngineHost.Where(rest));
                break;
            case "quit":
                return false;
            default:
                Console.Error.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    private static float Number(string s)
    {
        // The invariant culture makes "0.5" parse the same under any locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}

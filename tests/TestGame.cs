// Boots the start's scene for one test: a fresh engine, a PlayerPrefs file of the test's own
// (holding a saved game where the test gives one), seeded dice, and the web-host stand-in
// reached as the engine's proxy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    public static WebHost Web { get; private set; }
    static readonly int port;

    static TestGame()
    {
        Web = new WebHost(0);
        port = Web.Port;
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
    }

    /// <summary>Stops both web hosts (false: they stop answering) or starts them again on the same
    /// port with the same date (the proxy setting is read once per process).</summary>
    public static bool WebRunning
    {
        get { return running; }
        set
        {
            if (value == running) return;
            if (value) Web = new WebHost(port) { Date = Web.Date };
            else Web.Dispose();
            running = value;
        }
    }
    static bool running = true;

    public static string PrefsFile { get; private set; }

    /// <summary>Today as the game counts days (since 1970) in the zone it asks the time service for.</summary>
    public static int Today { get { return (int)(TimeZoneInfo.ConvertTimeBySystemTimeZoneId(DateTime.UtcNow, "Europe/Istanbul").Date - DateTime.UnixEpoch).TotalDays; } }

    /// <summary>Boots with these saved PlayerPrefs (key to int, float or string) and runs until the main menu is idle.</summary>
    public static Host Boot(Dictionary<string, object> prefs = null, int seed = 1, bool settle = true)
    {
        PrefsFile = Path.GetTempFileName();
        File.WriteAllLines(PrefsFile, (prefs ?? new Dictionary<string, object>()).Select(p =>
            (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
        Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", seed.ToString());
        return settle ? Host.Boot() : Host.Load();
    }

    /// <summary>Starts the same run again, as the next launch of the app: the PlayerPrefs file stays.</summary>
    public static Host Relaunch() { return Host.Boot(); }

    /// <summary>PlayerPrefs of a game in progress, as the game saves one: tutorials seen, the board's
    /// rows 1..5 ("." empty, 1..6 dice, J joker, P passive), and the values given.</summary>
    public static Dictionary<string, object> SavedGame(string[] rows, params (string key, object value)[] values)
    {
        var prefs = new Dictionary<string, object>
        {
            ["Tutorial"] = 1, ["Save"] = 1, ["FusierTutorial"] = 1, ["PassiveTutorial"] = 1, ["BackTutorial"] = 1,
            ["PreviousNeedJoker"] = 500, ["PreviousNeedBack"] = 200, ["GameGold"] = 0f, ["PreviousScore"] = 0,
            // Today's gift was taken already, so the gift panel stays shut.
            ["LoginDay"] = Today, ["Day"] = Today,
        };
        for (int r = 0; r < 7; r++)
            for (int c = 0; c < 7; c++)
            {
                char cell = r >= 1 && r <= 5 && c >= 1 && c <= 5 ? rows[r - 1].Replace(" ", "")[c - 1] : '.';
                prefs["AllTiles" + (r * 7 + c)] = cell == '.' ? 0 : cell == 'J' ? 7 : cell == 'P' ? 8 : cell - '0';
                prefs["JokerCount" + (r * 7 + c)] = 7;
            }
        foreach (var (key, value) in values) prefs[key] = value;
        return prefs;
    }

    /// <summary>The board's rows 1..5 as the start prints them.</summary>
    public static string[] Board(Host host)
    {
        return host.Describe().Split('\n').Skip(2).Where(l => l.StartsWith("  ")).Select(l => string.Join(" ", l.Split(' ', StringSplitOptions.RemoveEmptyEntries))).ToArray();
    }

    public static List<string> Log() { return Host.TakeLog(); }

    /// <summary>How many dice, jokers and passive tiles the board shows.</summary>
    public static int Dice(Host host) { return Board(host).Sum(row => row.Split(' ').Count(cell => cell != ".")); }
}

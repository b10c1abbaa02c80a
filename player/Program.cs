// The start: runs the game as the Unity player does on a phone, on the stand-in engine. It reads
// one command a line from the terminal, a pipe or a file and prints the screen after each.
// Options: --seed N (repeatable dice), --prefs FILE (the saved game; default playerprefs.txt; the
// player's Play Games state is kept beside it, in FILE.playgames),
// --proxy URL (where the web hosts are reached: the web-host stand-in).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "playerprefs.txt", script = null;
        for (int i = 0; i < args.Length; i++)
        {
            string value = i + 1 < args.Length ? args[i + 1] : null;
            switch (args[i])
            {
                case "--seed": Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", value); i++; break;
                case "--prefs": prefs = value; i++; break;
                case "--proxy": Environment.SetEnvironmentVariable("http_proxy", value); i++; break;
                default:
                    if (args[i].StartsWith("--") || script != null) { Console.Error.WriteLine("usage: player [--seed N] [--prefs FILE] [--proxy URL] [COMMANDS-FILE]"); return 2; }
                    script = args[i];
                    break;
            }
        }
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetFullPath(prefs));
        Environment.SetEnvironmentVariable("PLAYGAMES_FILE", Path.GetFullPath(prefs) + ".playgames");
        TextReader input = script != null ? new StreamReader(script) : Console.In;

        Host host = Host.Boot();
        Print(host, null);
        string line;
        while (!host.quit && (line = input.ReadLine()) != null)
        {
            string answer = host.Execute(line);
            if (answer == null) continue;
            Console.WriteLine("> " + line.Trim());
            Print(host, answer);
        }
        if (!host.quit) host.Quit();
        foreach (string log in Host.TakeLog()) Console.WriteLine("  " + log);
        return 0;
    }

    static void Print(Host host, string answer)
    {
        if (!string.IsNullOrEmpty(answer)) Console.WriteLine(answer);
        foreach (string log in Host.TakeLog()) Console.WriteLine("  " + log);
        if (!host.quit) Console.WriteLine(host.Describe());
    }
}

// The start: does the engine's part. It starts the database and time replacements (unless
// MONGODB_URL and TIMEDATA_URL are set already), loads the game's scenes, runs the frame loop and
// takes the player's actions from standard input, one a line:
//   login ID NAME | click NAME [VALUE] | key KEY | hold AXIS VALUE SECONDS | mouse X Y | wait SECONDS | show
// Names with spaces go in double quotes; "" is an empty value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MongoServer;
using TimeService;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        MongoReplacementServer database = null;
        TimeReplacementService clock = null;
        if (Environment.GetEnvironmentVariable("MONGODB_URL") == null)
        {
            database = new MongoReplacementServer(0, Game.DataFolder);
            Environment.SetEnvironmentVariable("MONGODB_URL", database.ConnectionString + "SCOmainDB");
            Console.WriteLine("Database replacement on " + database.ConnectionString);
        }
        if (Environment.GetEnvironmentVariable("TIMEDATA_URL") == null)
        {
            clock = new TimeReplacementService();
            Environment.SetEnvironmentVariable("TIMEDATA_URL", clock.Url);
            Console.WriteLine("Time replacement on " + clock.Url);
        }
        Game.Start();
        Engine.RunFor(0.5f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            List<string> words = Split(line);
            if (words.Count == 0) continue;
            Console.WriteLine("> " + line);
            try { Act(words); }
            catch (Exception e) { Console.WriteLine("Could not do that: " + e.Message); }
        }
        database?.Dispose();
        clock?.Dispose();
    }

    private static void Act(List<string> w)
    {
        string Arg(int i) { return i < w.Count ? w[i] : ""; }
        float Number(int i) { return float.Parse(Arg(i), CultureInfo.InvariantCulture); }
        switch (w[0])
        {
            case "login": Game.Login(Arg(1), Arg(2)); break;
            case "click":
                if (!Game.Click(Arg(1), w.Count > 2 ? w[2] : null)) Console.WriteLine("Nothing active to click named " + Arg(1));
                break;
            case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Arg(1), true)); Engine.Frame(); break;
            case "hold": Engine.SetAxis(Arg(1), Number(2)); Engine.RunFor(Number(3)); Engine.SetAxis(Arg(1), 0); break;
            case "mouse": Engine.ClickMouse(Number(1), Number(2)); Engine.Frame(); break;
            case "wait": Engine.RunFor(Number(1)); break;
            case "show": Console.Write(Engine.Screen()); break;
            default: Console.WriteLine("Unknown action: " + w[0]); break;
        }
    }

    private static List<string> Split(string line)
    {
        var words = new List<string>();
        var word = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in line + " ")
        {
            if (c == '"') { quoted = !quoted; any = true; }
            else if (c == ' ' && !quoted) { if (any) words.Add(word.ToString()); word.Clear(); any = false; }
            else { word.Append(c); any = true; }
        }
        return words;
    }
}

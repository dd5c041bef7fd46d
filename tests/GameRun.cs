// Starts the game the way its players do: the example host in a process of its own, with its own
// profile file (seeded where a test needs it) and a fixed random seed, fed a command script. The
// output is read back: the log, and each `screen` listing.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

public class GameRun
{
    public readonly string prefsFile = Path.GetTempFileName();

    /// <summary>
    /// profile: the saved profile's "key#value" pairs, e.g. "User_Gold#2000".
    /// </summary>
    public GameRun(params string[] profile)
    {
        File.WriteAllText(prefsFile, profile.Length == 0 ? "" : "playerData\t" + string.Join(",", profile) + "\n");
    }

    public string prefs
    {
        get { return File.ReadAllText(prefsFile); }
    }

    /// <summary>
    /// The saved profile's "key#value" pairs.
    /// </summary>
    public string[] profile
    {
        get { return prefs.Split('\n').First(l => l.StartsWith("playerData\t")).Substring(11).Split(','); }
    }

    /// <summary>
    /// Commands that list the screen every step seconds, count times.
    /// </summary>
    public static string[] sample(float step, int count)
    {
        return Enumerable.Range(0, count).SelectMany(i => new[] { "wait " + step.ToString(System.Globalization.CultureInfo.InvariantCulture), "screen" }).ToArray();
    }

    public Output play(params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", "Example.dll")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["PLAYERPREFS_FILE"] = prefsFile;
        start.Environment["UNITY_RANDOM_SEED"] = "7";
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            string text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return new Output(text);
        }
    }

    public class Output
    {
        public readonly string log;
        public readonly List<string> screens = new List<string>();

        public Output(string log)
        {
            this.log = log;
            foreach (string part in log.Split("> screen\n").Skip(1))
            {
                int end = part.IndexOf("\n> ");
                screens.Add(end < 0 ? part : part.Substring(0, end + 1));
            }
        }

        /// <summary>
        /// The TextMeshes of a screen whose path holds what, as { value, x, y, z }: e.g. the
        /// snakes' "Snake(Clone)/Lift" (life and head position) or a map piece's "Life".
        /// </summary>
        public static List<float[]> textMeshes(string screen, string what)
        {
            return screen.Split('\n').Where(l => l.StartsWith("TextMesh ") && l.Contains(what)).Select(l =>
            {
                string[] parts = l.Substring(l.LastIndexOf(": ") + 2).Replace(" at (", ",").Replace(")", "").Split(',');
                return parts.Select(p => float.Parse(p, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            }).ToList();
        }

        /// <summary>
        /// The player's snake (the first one) as { life, x, y, z }.
        /// </summary>
        public static float[] player(string screen)
        {
            return textMeshes(screen, "Snake(Clone)/Lift")[0];
        }

        /// <summary>
        /// The text of the first line of a screen that holds what.
        /// </summary>
        public static string line(string screen, string what)
        {
            return screen.Split('\n').FirstOrDefault(l => l.Contains(what));
        }
    }
}

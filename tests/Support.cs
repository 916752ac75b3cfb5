using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// The tests that drive the scripts in this process share their singletons, so they run in one
// collection, one after another.
[CollectionDefinition("game")]
public class GameCollection
{
}

public static class Boot
{
    static bool booted;

    // Builds the example's scene once and runs the first frame, in which Game starts every manager.
    public static void Game()
    {
        if (booted) return;
        booted = true;
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
        SceneBuilder.Build();
        Engine.Frame();
    }

    public static void Frames(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0; i--) Engine.Frame();
    }

    // Builds a level with the ball held still until the test clicks start.
    public static DataModel Level(string levelId)
    {
        DataModel model = SingleInstance<DataModel>.Instance;
        model.StartGame(levelId);
        GameObject.Find("Battle/xiaojingling").GetComponent<Ball>().enabled = false;
        return model;
    }

    public static string Log(System.Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}

// Runs the built start as a child process: a fresh process has fresh singletons, and its own
// PlayerPrefs file.
public static class Start
{
    public static string NewPrefs() { return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs"); }

    // What the start printed: the launch, then one screen for each command, each ending with the
    // tower line.
    public static List<string> Run(string prefs, params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
            UseShellExecute = false,
        };
        info.Environment["PLAYERPREFS_FILE"] = prefs;
        using (Process p = Process.Start(info))
        {
            p.StandardInput.Write(string.Join("\n", commands) + "\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            var screens = new List<string>();
            var screen = new StringBuilder();
            foreach (string line in output.Split('\n'))
            {
                screen.AppendLine(line);
                if (!line.StartsWith("Tower:")) continue;
                screens.Add(screen.ToString());
                screen.Clear();
            }
            Assert.Equal(commands.Length + 1, screens.Count);
            return screens;
        }
    }
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the scene the start builds, with its own empty save folder.
/// </summary>
static class Game
{
    public static void Start()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        GameController.IsTroll = false;
        ContinuePage.Watched = false;
        SceneBuilder.Build();
        Engine.RunFrames(1);
    }

    /// <summary>Runs host commands and returns what they printed.</summary>
    public static string Run(params string[] lines)
    {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (var line in lines)
                Shell.Execute(line);
        }
        finally
        {
            Console.SetOut(old);
        }
        return output.ToString();
    }

    public static GameObject Find(string path)
    {
        return Shell.Find(path);
    }

    public static T Find<T>(string path)
    {
        return Find(path).GetComponent<T>();
    }

    /// <summary>Opens modern level 1 from the picker, as a player would.</summary>
    public static void OpenModernLevel(int level)
    {
        Run("click Canvas/HomePage/Play", "frames 1", "click Canvas/ModernPage/ScrollView/Content/Page " + ((level - 1) / SceneBuilder.LevelsPerPage + 1) + "/Level " + level, "frames 1");
    }
}

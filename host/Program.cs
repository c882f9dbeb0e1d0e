// The start: builds the scene, runs one frame so Start runs, then runs the commands of FILE or standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneBuilder.Build();
        Engine.RunFrames(1);
        var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            var command = line.Trim();
            if (command.Length == 0 || command.StartsWith("#"))
                continue;
            Console.WriteLine("> " + command);
            Shell.Execute(command);
        }
    }
}

// Loads the example's levels on the engine stand-in, as the program does, and runs its commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
    /// <summary>A fresh engine and data folder, then the level, run for the given seconds.</summary>
    public static void Load(string level, float seconds = 0.5f)
    {
        Host.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("comics").FullName;
        Levels.Register();
        Application.LoadLevel(level);
        Host.Wait(seconds);
    }

    /// <summary>Runs the example's commands and returns what it would print after the last.</summary>
    public static string Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
        return Program.Report();
    }

    /// <summary>What the action logs to the console.</summary>
    public static string Logged(Action action)
    {
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(error);
        }
        return log.ToString();
    }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}

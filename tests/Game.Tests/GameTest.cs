using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine afresh, plays through the host's scenes and commands, and ends with no logged exception.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        EngineLoop.Reset();
        Scenes.Register();
        Console.SetError(log);
        SteamworksClient.everDetail = SteamworksClient.everDrive = false;
    }

    /// <summary>Loads a scene as the host's start does and runs its first frame.</summary>
    protected static void Load(int scene, int difficulty = 1)
    {
        Scenes.Difficulty = difficulty;
        EngineLoop.Load(scene);
        EngineLoop.Frame();
    }

    /// <summary>Player commands, as the host reads them.</summary>
    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line, TextWriter.Null);
    }

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public void Dispose()
    {
        Assert.Equal(0, Debug.ErrorCount);
    }
}

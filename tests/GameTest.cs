using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the game through the host's scenes on a fresh data folder, as `dotnet run --project host` does.
public abstract class GameTest : IDisposable
{
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "swim-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest() => Boot();

    protected void Boot(int seed = 1)
    {
        Engine.Reset();
        HostGame.Boot(DataDir, seed);
        Run("wait 3");
    }

    // Quits (saving as the game does) and starts again on the same data folder.
    protected void Restart()
    {
        Run("quit");
        Boot();
    }

    protected string Run(params string[] commands)
    {
        string output = "";
        foreach (var command in commands) output += HostGame.Execute(command) + "\n";
        return output;
    }

    protected string Screen => HostGame.Screen();

    protected static PlayerController Player => GameManager.Instance.PlayerInfo.PlayerController;

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
    }
}

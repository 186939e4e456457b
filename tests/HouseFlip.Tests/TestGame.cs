// Shared by the tests: a fresh game per test (its own data folder, server stand-in and engine state).
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    // Ends the previous game and gives the next one an empty data folder (PlayerPrefs, saved files).
    public static string Fresh()
    {
        Game.Shutdown();
        string dir = Path.Combine(Path.GetTempPath(), "houseflip-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        return dir;
    }
}

// Shared setup: every test runs on a clean engine with the repo's Resources/ and its own persistent folder.
using System;
using System.IO;
using UnityEngine;

public abstract class EngineTest
{
    protected static readonly string root = FindRoot();
    static readonly string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        EngineHost.Reset();
        EngineHost.SetProjectRoot(root);
        EngineHost.SetPersistentDataPath(data);
    }

    static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }
}

// Stand-in for MyUnityFrameWork's ApplicationManager: its per-frame event runs on the engine's frame clock;
// its OnGUI event never runs, as nothing is drawn.
using System;
using UnityEngine;

public static class ApplicationManager
{
    public static Action s_OnApplicationUpdate;
    public static Action s_OnApplicationOnGUI;

    static ApplicationManager() { EngineHost.OnFrame += () => s_OnApplicationUpdate?.Invoke(); }
}

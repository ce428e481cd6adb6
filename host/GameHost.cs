// The host: does what Unity and the device do. It loads the "logo" scene, runs frames on the simulated clock and
// carries out typed commands (wait, click, down, up, key, tilt, screen, quit), one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class GameHost
{
    /// <summary>Registers the scenes and loads "logo", as the player's first scene.</summary>
    public static void Boot(string dataPath)
    {
        EngineHost.SetPersistentDataPath(dataPath);
        Scenes.Register();
        SceneManager.LoadScene("logo");
        EngineHost.Step();
    }

    /// <summary>Runs frames for the given seconds, each lasting at least 4 ms of real time (a quarter of a
    /// device's frame), which gives socket threads time to deliver.</summary>
    public static void Wait(float seconds)
    {
        int frames = (int)Math.Round(seconds / EngineHost.FrameTime);
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; i < frames; i++)
        {
            EngineHost.Step();
            int ahead = (i + 1) * 4 - (int)clock.ElapsedMilliseconds;
            if (ahead > 0) Thread.Sleep(ahead);
        }
    }

    public static void RunCommands(TextReader input, TextWriter output)
    {
        string line;
        while ((line = input.ReadLine()) != null)
            if (!Execute(line, output)) return;
        Execute("quit", output);
    }

    /// <summary>Carries out one command; false after quit.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait": Wait(Number(arg)); break;
            case "click": Press(arg, EngineHost.Click); break;
            case "down": Press(arg, EngineHost.PointerDown); break;
            case "up": Press(arg, EngineHost.PointerUp); break;
            case "key":
                string[] parts = arg.Split(' ');
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), parts[0], true);
                EngineHost.SetKey(key, true);
                Wait(parts.Length > 1 ? Math.Max(Number(parts[1]), EngineHost.FrameTime) : EngineHost.FrameTime);
                EngineHost.SetKey(key, false);
                break;
            case "tilt": EngineHost.SetAcceleration(new Vector3(Number(arg), 0, 0)); break;
            case "screen": Screen(output); break;
            case "quit":
                EngineHost.Broadcast("OnApplicationQuit");
                Wait(0.1f);
                return false;
            default: Console.Error.WriteLine("unknown command: " + line); break;
        }
        return true;
    }

    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static void Press(string path, Action<GameObject> action)
    {
        GameObject target = Find(path);
        if (target == null) Console.Error.WriteLine("nothing active at " + path);
        else action(target);
    }

    static string Name(GameObject g) { return g.name.EndsWith("(Clone)") ? g.name.Substring(0, g.name.Length - 7) : g.name; }

    /// <summary>Finds an active object by a path of names from a scene root ("(Clone)" may be left out); "name#N"
    /// is the N-th (from 0) active child of that name, as in a list of copies.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split('/');
        GameObject current = EngineHost.Roots.FirstOrDefault(r => r.activeInHierarchy && Name(r) == parts[0]);
        for (int i = 1; i < parts.Length && current != null; i++)
        {
            string[] named = parts[i].Split('#');
            current = current.transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf && Name(g) == named[0])
                .Skip(named.Length > 1 ? int.Parse(named[1]) : 0).FirstOrDefault();
        }
        return current;
    }

    /// <summary>Prints every active window under UIRoot with the path and text of each active Text, Button and Toggle,
    /// and each active effect, then each playing sound: its channel, clip and volume.</summary>
    public static void Screen(TextWriter output)
    {
        GameObject uiRoot = EngineHost.Roots.FirstOrDefault(r => r.activeInHierarchy && r.name == "UIRoot");
        if (uiRoot == null) return;
        foreach (Transform window in uiRoot.transform)
        {
            if (!window.gameObject.activeInHierarchy || window.GetComponent<UIWindowBase>() == null) continue;
            output.WriteLine("[" + Name(window.gameObject) + "]");
            List(window, "UIRoot/" + Name(window.gameObject), output);
        }
        GameObject audio = EngineHost.Roots.FirstOrDefault(r => r.name == "[AudioManager]");
        if (audio != null)
            foreach (AudioSource source in audio.GetComponentsInChildren<AudioSource>())
                if (source.isPlaying) output.WriteLine("[audio] " + source.gameObject.name + " \"" + source.clip.name + "\" volume " + source.volume);
        output.Flush();
    }

    static void List(Transform t, string path, TextWriter output)
    {
        Text text = t.GetComponent<Text>();
        if (text != null && text.enabled) output.WriteLine("  " + path + " text \"" + text.text + "\"");
        Button button = t.GetComponent<Button>();
        if (button != null) output.WriteLine("  " + path + " button" + (button.interactable && button.enabled ? "" : " (disabled)"));
        if (t.GetComponent<ParticleSystem>() != null) output.WriteLine("  " + path + " effect");
        Toggle toggle = t.GetComponent<Toggle>();
        if (toggle != null) output.WriteLine("  " + path + " toggle " + (toggle.isOn ? "on" : "off"));
        foreach (Transform c in t)
            if (c.gameObject.activeSelf) List(c, path + "/" + Name(c.gameObject), output);
    }
}

// The host's handle on the engine stand-in (no Unity counterpart): runs frames on a simulated clock,
// keeps the scene's objects, coroutines, Invoke timers and pending destroys.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string name, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<Coroutine, float> resumeAt = new Dictionary<Coroutine, float>();
        static readonly Dictionary<Coroutine, int> waitFrame = new Dictionary<Coroutine, int>();
        internal static bool buildingAsset;
        internal static string projectRoot;
        static float fixedAccumulator;

        /// <summary>Called once a frame after LateUpdate, for tween libraries.</summary>
        public static event Action OnFrame;
        /// <summary>Called at each fixed step after FixedUpdate, for physics.</summary>
        public static event Action OnFixedStep;

        public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

        public static string ProjectRoot
        {
            get
            {
                if (projectRoot != null) return projectRoot;
                for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
                    if (File.Exists(Path.Combine(dir, "Game.sln"))) return projectRoot = dir;
                return projectRoot = Directory.GetCurrentDirectory();
            }
        }
        public static void SetProjectRoot(string dir) { projectRoot = dir; Resources.ClearCache(); }
        public static void SetPersistentDataPath(string dir)
        {
            Directory.CreateDirectory(dir);
            Application.persistent = dir;
            PlayerPrefs.Reload();
        }

        /// <summary>Queues work from another thread to run at the start of the next frame.</summary>
        public static void Post(Action action) { posted.Enqueue(action); }

        public static void Run(float seconds)
        {
            // Each Step passes the fixed FrameTime to Time.Advance, so frames never vary in length
            // as Unity's deltaTime does, and the frame count is rounded: Run(0.5f) gives 0.5 /
            // (1/60) = 30 frames, while Run(0.01f) gives 0.6, rounded to 1 frame.
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Step()
        {
            Time.Advance(FrameTime);
            while (posted.TryDequeue(out Action a)) Safe(a);
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                ForEachActive("FixedUpdate");
                Safe(() => OnFixedStep?.Invoke());
                ResumeCoroutines(y => y is WaitForFixedUpdate);
            }
            foreach (Behaviour b in behaviours.ToList())
                if (!b.started && !b.destroyed && b.isActiveAndEnabled) { b.started = true; Messages.Call(b, "Start"); }
            ForEachActive("Update");
            ResumeCoroutines(Ready);
            RunInvokes();
            ForEachActive("LateUpdate");
            Safe(() => OnFrame?.Invoke());
            ResumeCoroutines(y => y is WaitForEndOfFrame);
            foreach (var d in destroys.ToList())
                if (d.at <= Time.time) { destroys.Remove(d); Object.DestroyImmediate(d.obj); }
        }

        static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static void ForEachActive(string message)
        {
            foreach (Behaviour b in behaviours.ToList())
                if (b.started && !b.destroyed && b.isActiveAndEnabled && Messages.Has(b.GetType(), message)) Messages.Call(b, message);
        }

        /// <summary>Sends a message (OnApplicationPause, OnApplicationQuit, ...) to every live behaviour.</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (Behaviour b in behaviours.ToList()) if (!b.destroyed) Messages.Call(b, message, arg);
        }

        /// <summary>Destroys every object and clears timers (between tests).</summary>
        public static void Reset()
        {
            foreach (GameObject g in roots.ToList()) Object.DestroyImmediate(g);
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            resumeAt.Clear(); waitFrame.Clear();
            while (posted.TryDequeue(out _)) { }
            Time.timeScale = 1f;
        }

        internal static void AddRoot(GameObject g) { if (!roots.Contains(g)) roots.Add(g); }
        internal static void RemoveRoot(GameObject g) { roots.Remove(g); }
        internal static void Register(Behaviour b) { behaviours.Add(b); }
        internal static void Unregister(Behaviour b)
        {
            behaviours.Remove(b);
            if (b is MonoBehaviour mb) { StopCoroutines(mb); CancelInvoke(mb, null); }
        }

        internal static void QueueDestroy(Object obj, float delay) { destroys.Add((obj, Time.time + delay)); }

        // Coroutines: a coroutine runs at once up to its first yield, then resumes when what it waits on is ready.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner).ToList()) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            resumeAt.Remove(c);
            waitFrame.Remove(c);
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(c); return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
                c.waitingOn = y;
                waitFrame[c] = Time.frameCount;
                if (y is WaitForSeconds w) resumeAt[c] = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(object y)
        {
            if (y is WaitForEndOfFrame || y is WaitForFixedUpdate) return false;
            if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (y is AsyncOperation op) return op.isDone;
            if (y is Coroutine other) return other.done;
            return true;
        }

        static void ResumeCoroutines(Func<object, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                // Coroutines whose object is inactive are only skipped and resume once it is
                // active again, unlike Unity, which stops them when the GameObject is deactivated.
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { if (c.owner == null) Finish(c); continue; }
                if (!ready(c.waitingOn)) continue;
                if (c.waitingOn is WaitForSeconds && resumeAt.TryGetValue(c, out float at) && Time.time < at) continue;
                if ((c.waitingOn == null || !(c.waitingOn is YieldInstruction || c.waitingOn is CustomYieldInstruction))
                    && waitFrame.TryGetValue(c, out int f) && f >= Time.frameCount) continue;
                resumeAt.Remove(c);
                Advance(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay)
        {
            invokes.Add((mb, name, Time.time + delay));
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            invokes.RemoveAll(i => i.mb == (object)mb && (name == null || i.name == name));
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (inv.at > Time.time || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (inv.mb.destroyed) continue;
                if (inv.mb.gameObject.activeInHierarchy) Messages.Call(inv.mb, inv.name);
            }
        }
    }
}

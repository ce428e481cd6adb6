// Stand-in for Unity's Input and KeyCode, fed by the host (EngineHost.SetKey, SetMousePosition, SetTouchCount,
// SetAcceleration). GetKeyDown and GetKeyUp are true only during the frame after the change.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public static partial class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static Vector3 mouse, accel;
        internal static int touches;

        static Input() { EngineHost.OnFrame += () => { down.Clear(); up.Clear(); }; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static Vector3 mousePosition { get { return mouse; } }
        public static Vector3 acceleration { get { return accel; } }
        public static int touchCount { get { return touches; } }
    }

    public static partial class EngineHost
    {
        /// <summary>Presses or releases a key from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? Input.held.Add(key) : Input.held.Remove(key)) (pressed ? Input.down : Input.up).Add(key);
        }
        public static void SetMousePosition(Vector3 position) { Input.mouse = position; }
        public static void SetTouchCount(int count) { Input.touches = count; }
        public static void SetAcceleration(Vector3 acceleration) { Input.accel = acceleration; }
    }
}

// Stand-in for the Unity engine (UnityEngine): Input, whose keys, buttons and axes the host sets by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Clear, Return, Pause, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter,
        UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0, Mouse1, Mouse2,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly HashSet<string> before = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly HashSet<string> now = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
        internal static string[] joysticks = new string[0];
        public static Vector3 mousePosition { get; internal set; }

        internal static void Set(string name, bool down) { if (down) held.Add(name); else held.Remove(name); }
        internal static void ReleaseAll() { held.Clear(); before.Clear(); now.Clear(); axes.Clear(); }
        internal static void BeginFrame()
        {
            before.Clear(); before.UnionWith(now);
            now.Clear(); now.UnionWith(held);
        }

        public static bool anyKey { get { return now.Count > 0; } }

        public static bool GetKey(string name) { return now.Contains(name); }
        public static bool GetKeyDown(string name) { return now.Contains(name) && !before.Contains(name); }
        public static bool GetKeyUp(string name) { return !now.Contains(name) && before.Contains(name); }
        public static bool GetKey(KeyCode key) { return GetKey(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(key.ToString()); }
        public static bool GetKeyUp(KeyCode key) { return GetKeyUp(key.ToString()); }
        public static bool GetButton(string name) { return GetKey(name); }
        public static bool GetButtonDown(string name) { return GetKeyDown(name); }
        public static bool GetButtonUp(string name) { return GetKeyUp(name); }
        /// <summary>
        /// An axis that was never set gives 0 in this stub, unlike Unity, which throws for an axis
        /// not set up in its input settings.
        /// </summary>
        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
        /// <summary>
        /// This stub gives only the sign of the set value (-1, 0 or 1), unlike Unity, which gives a
        /// joystick axis's unsmoothed analog value.
        /// </summary>
        public static float GetAxisRaw(string name) { float v = GetAxis(name); return v > 0 ? 1f : v < 0 ? -1f : 0f; }
        public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp("mouse " + button); }
    }
}

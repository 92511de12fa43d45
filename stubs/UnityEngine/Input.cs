// Stand-in of the Unity engine API (UnityEngine): Input (axes, buttons, keys) and KeyCode. Not Unity's code; written from how the game's scripts call it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        /// <summary>
        /// Members are numbered in order from zero here, unlike Unity's KeyCode, whose members
        /// carry fixed character-code values, so casting a key to int gives other numbers.
        /// </summary>
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    // The player program sets the state between frames; the engine calls EndFrame after each frame.
    public static class Input
    {
        sealed class Edges<T>
        {
            public readonly HashSet<T> held = new HashSet<T>(), down = new HashSet<T>(), up = new HashSet<T>(), taps = new HashSet<T>();
            public void Press(T k) { if (held.Add(k)) down.Add(k); }
            public void Release(T k) { if (held.Remove(k)) up.Add(k); }
            public void EndFrame()
            {
                down.Clear();
                up.Clear();
                foreach (T k in taps) Release(k);
                taps.Clear();
            }
            public void Clear() { held.Clear(); down.Clear(); up.Clear(); taps.Clear(); }
        }

        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Edges<string> buttons = new Edges<string>();
        static readonly Edges<KeyCode> keys = new Edges<KeyCode>();

        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void Press(string button) { buttons.Press(button); }
        public static void Release(string button) { buttons.Release(button); }
        public static void PressKey(KeyCode key) { keys.Press(key); keys.taps.Add(key); }
        public static void Clear() { axes.Clear(); buttons.Clear(); keys.Clear(); }
        internal static void EndFrame() { buttons.EndFrame(); keys.EndFrame(); }

        /// <summary>
        /// An axis that was never set reads 0 in this stub, unlike Unity, which throws for an axis
        /// name it does not know.
        /// </summary>
        public static float GetAxisRaw(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static bool GetButton(string buttonName) { return buttons.held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return buttons.down.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return buttons.up.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return keys.down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keys.up.Contains(key); }
    }
}

// Stand-in for the Unity engine (UnityEngine): Input, with setters the host uses to press keys and move axes. Not the engine; just enough for the scripts.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => s_held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_up.Contains(key);
        public static float GetAxis(string axisName) => s_axes.TryGetValue(axisName, out float v) ? v : 0f;

        /// <summary>Host: down sets GetKey and, for the next frame, GetKeyDown; up clears GetKey and sets GetKeyUp.
        /// The Down/Up flags clear at the end of the next RunFrame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) { s_held.Add(key); s_down.Add(key); }
            else { s_held.Remove(key); s_up.Add(key); }
        }

        /// <summary>Host: the value GetAxis returns until set again.</summary>
        public static void SetAxis(string axisName, float value) => s_axes[axisName] = value;

        internal static void EndFrame()
        {
            s_down.Clear();
            s_up.Clear();
        }

        internal static void Reset()
        {
            s_held.Clear();
            EndFrame();
            s_axes.Clear();
            mousePosition = new Vector3(0, 0, 0);
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): Input, with the setters the host uses to press keys and place the mouse; no axis ever moves. Not the engine; just enough for the scripts.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => s_down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_up.Contains(key);
        public static float GetAxis(string axisName) => 0f;

        /// <summary>Host: down sets GetKeyDown, up sets GetKeyUp, for the next frame.
        /// The Down/Up flags clear at the end of the next RunFrame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) s_down.Add(key);
            else s_up.Add(key);
        }

        internal static void EndFrame()
        {
            s_down.Clear();
            s_up.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }
}

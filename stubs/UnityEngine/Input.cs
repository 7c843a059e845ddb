// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity is not on this machine): the host sets
// a touch or a key with SimulateTouch/SimulateKey; it holds for the next frame only (Engine.Frame() clears it).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began }
    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }

        public static void SimulateTouch(Vector2 screenPos)
        {
            touches.Add(new Touch { position = screenPos, phase = TouchPhase.Began });
            mousePosition = screenPos;
        }
        public static void SimulateKey(KeyCode key) => keys.Add(key);
        internal static void Clear() { touches.Clear(); keys.Clear(); }

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButtonDown(int button) => button == 0 && touches.Count > 0;
        public static bool GetMouseButton(int button) => GetMouseButtonDown(button);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(string name) => name == "escape" && keys.Contains(KeyCode.Escape);
    }
}

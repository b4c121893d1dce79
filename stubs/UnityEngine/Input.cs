// Stand-in for UnityEngine.Input, Touch, KeyCode: state is fed by StandInHost, one queued change per frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds key, mouse and touch state that is set by internal calls, not read from devices.
    /// BeginFrame clears the down and up sets and then runs at most one queued change, so a press
    /// counts as down for that frame only.
    /// </summary>
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        Mouse0 = 323
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static Touch[] s_Touches = Array.Empty<Touch>();
        internal static readonly Queue<Action> s_Queue = new Queue<Action>();
        static Vector3 s_Mouse;

        internal static void Reset()
        {
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Touches = Array.Empty<Touch>(); s_Queue.Clear(); s_Mouse = Vector3.zero;
        }
        internal static void BeginFrame()
        {
            s_Down.Clear(); s_Up.Clear();
            if (s_Queue.Count > 0) s_Queue.Dequeue()();
        }
        internal static void Press(KeyCode k) { if (s_Held.Add(k)) s_Down.Add(k); }
        internal static void Release(KeyCode k) { if (s_Held.Remove(k)) s_Up.Add(k); }
        internal static void SetTouches(Touch[] t) { s_Touches = t ?? Array.Empty<Touch>(); }
        internal static void SetMouse(Vector3 p) { s_Mouse = p; }

        public static Vector3 mousePosition => s_Mouse;
        public static int touchCount => s_Touches.Length;
        public static Touch[] touches => (Touch[])s_Touches.Clone();
        public static Touch GetTouch(int index) => s_Touches[index];

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    }
}

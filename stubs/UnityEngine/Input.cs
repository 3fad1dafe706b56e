// Stand-in for UnityEngine.Input (no Unity here): keys and touches come from the start's commands (key, press, release, swipe).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get { return position; } }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        // A simulated finger: its screen position, the phase it will report this frame, and whether it lies on a UI object.
        internal sealed class Finger
        {
            internal int id;
            internal Vector2 position;
            internal Vector2 delta;
            internal TouchPhase phase;
            internal bool overUI;
        }

        static readonly HashSet<KeyCode> keysThisFrame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
        static readonly List<Finger> fingers = new List<Finger>();
        static Touch[] touchesThisFrame = new Touch[0];

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static Vector3 mousePosition { get { return fingers.Count > 0 ? (Vector3)fingers[0].position : Vector3.zero; } }
        public static bool anyKey { get { return keysThisFrame.Count > 0 || fingers.Count > 0; } }
        public static bool anyKeyDown { get { return keysThisFrame.Count > 0; } }
        public static int touchCount { get { return touchesThisFrame.Length; } }
        public static Touch[] touches { get { return (Touch[])touchesThisFrame.Clone(); } }
        public static bool touchSupported { get { return true; } }

        public static Touch GetTouch(int index) { return touchesThisFrame[index]; }

        public static bool GetKey(KeyCode key) { return keysThisFrame.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysThisFrame.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysThisFrame.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }

        public static bool GetMouseButton(int button) { return button == 0 && fingers.Count > 0; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && fingers.Count > 0 && fingers[0].phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && fingers.Count > 0 && fingers[0].phase == TouchPhase.Ended; }

        // There is no keyboard or mouse axis on the device: touches drive the game.
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }

        static KeyCode Parse(string name)
        {
            KeyCode k;
            return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
        }

        // ---- driven by the host ----

        internal static void QueueKey(KeyCode key) { queuedKeys.Add(key); }

        internal static Finger AddFinger(Vector2 position, bool overUI)
        {
            int id = 0;
            while (fingers.Exists(f => f.id == id)) id++;
            var finger = new Finger { id = id, position = position, phase = TouchPhase.Began, overUI = overUI };
            fingers.Add(finger);
            return finger;
        }

        internal static void MoveFinger(Finger f, Vector2 position)
        {
            f.delta = position - f.position;
            f.position = position;
            f.phase = TouchPhase.Moved;
        }

        internal static void LiftFinger(Finger f)
        {
            f.delta = Vector2.zero;
            f.phase = TouchPhase.Ended;
        }

        internal static bool IsOverUI(int fingerId)
        {
            foreach (Finger f in fingers)
                if (f.overUI && (fingerId < 0 || f.id == fingerId)) return true;
            return false;
        }

        internal static void BeginFrame()
        {
            keysThisFrame.Clear();
            keysThisFrame.UnionWith(queuedKeys);
            queuedKeys.Clear();
            var list = new List<Touch>();
            foreach (Finger f in fingers)
                list.Add(new Touch { fingerId = f.id, position = f.position, deltaPosition = f.delta, deltaTime = Time.unscaledDeltaTime, tapCount = 1, phase = f.phase });
            touchesThisFrame = list.ToArray();
        }

        internal static void EndFrame()
        {
            fingers.RemoveAll(f => f.phase == TouchPhase.Ended || f.phase == TouchPhase.Canceled);
            foreach (Finger f in fingers)
            {
                if (f.phase == TouchPhase.Began || f.phase == TouchPhase.Moved) f.phase = TouchPhase.Stationary;
                f.delta = Vector2.zero;
            }
        }

        internal static void Clear()
        {
            keysThisFrame.Clear();
            queuedKeys.Clear();
            fingers.Clear();
            touchesThisFrame = new Touch[0];
        }
    }
}

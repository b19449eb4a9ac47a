// Stand-in for UnityEngine.Input (keys fed by EngineLoop.KeyDown/KeyUp/TapKey, the mouse buttons among them, no
// touches, mouse position as set), KeyCode, Touch, and LayerMask.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static ConcurrentQueue<KeyValuePair<KeyCode, int>> sQueue = new ConcurrentQueue<KeyValuePair<KeyCode, int>>();
        static HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
        static HashSet<KeyCode> sDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> sUp = new HashSet<KeyCode>();
        static List<KeyCode> sTapped = new List<KeyCode>();
        internal static Vector3 sMousePosition;

        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get { return sMousePosition; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool anyKey { get { return sHeld.Count > 0; } }
        public static bool anyKeyDown { get { return sDown.Count > 0; } }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static bool GetKey(KeyCode key) { return sHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return sUp.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
        // The mouse buttons (a finger on the screen is button 0) are the keys Mouse0..Mouse2.
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        /// <summary>
        /// Every axis reads 0 in this stub, unlike Unity, which reads the Input Manager's axes and
        /// throws an ArgumentException for an axis name that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }

        static KeyCode Parse(string name)
        {
            if (name != null && name.Length == 1 && char.IsLetterOrDigit(name[0]))
            {
                return char.IsDigit(name[0]) ? KeyCode.Alpha0 + (name[0] - '0') : (KeyCode)char.ToLowerInvariant(name[0]);
            }
            // A name that matches no key code gives KeyCode.None here, so every query with it is
            // simply false, unlike Unity, which throws an ArgumentException for an unknown key
            // name.
            return Enum.TryParse(name?.Replace(" ", ""), true, out KeyCode k) ? k : KeyCode.None;
        }

        // action: 0 release, 1 press, 2 press now and release a frame later.
        internal static void Queue(KeyCode key, int action)
        {
            sQueue.Enqueue(new KeyValuePair<KeyCode, int>(key, action));
        }

        internal static void BeginFrame()
        {
            sDown.Clear();
            sUp.Clear();
            foreach (KeyCode k in sTapped)
            {
                sHeld.Remove(k);
                sUp.Add(k);
            }
            sTapped.Clear();
            while (sQueue.TryDequeue(out KeyValuePair<KeyCode, int> e))
            {
                if (e.Value == 0)
                {
                    if (sHeld.Remove(e.Key))
                    {
                        sUp.Add(e.Key);
                    }
                }
                else if (sHeld.Add(e.Key))
                {
                    sDown.Add(e.Key);
                    if (e.Value == 2)
                    {
                        sTapped.Add(e.Key);
                    }
                }
            }
        }

        internal static void Clear()
        {
            while (sQueue.TryDequeue(out KeyValuePair<KeyCode, int> ignored))
            {
            }
            sHeld.Clear();
            sDown.Clear();
            sUp.Clear();
            sTapped.Clear();
            sMousePosition = Vector3.zero;
        }
    }

    // Built-in layers, then the project's own layers (its settings are not in the source): numbered from 8 by first use.
    public struct LayerMask
    {
        static readonly List<string> sNames = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        int mMask;

        public int value
        {
            get { return mMask; }
            set { mMask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.mMask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { mMask = mask }; }

        /// <summary>
        /// Unity gives -1 for a name not defined in the project; here such a name takes the next
        /// free slot, so -1 comes only for a null or empty name or once all 32 slots are used.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            lock (sNames)
            {
                if (string.IsNullOrEmpty(layerName))
                {
                    return -1;
                }
                if (!sNames.Contains(layerName) && sNames.Count < 32)
                {
                    sNames.Add(layerName);
                }
                return sNames.IndexOf(layerName);
            }
        }
    }
}

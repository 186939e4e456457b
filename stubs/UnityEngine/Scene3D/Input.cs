// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity engine): the host and the tests feed the state
// through the Set* methods; a change set between frames shows in the next frame (EngineHost.Step), and Down/Up hold only in that frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum TouchType { Direct, Indirect, Stylus }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
        public TouchType type { get; set; }
        public float radius { get; set; }
        public float radiusVariance { get; set; }
    }

    public static class Input
    {
        // A key or button: whether it is held and the frames it last went down and up (a press and release
        // between two frames shows both Down and Up in the next one, as a quick click does in Unity).
        sealed class Switch { public bool held; public int downFrame = int.MinValue, upFrame = int.MinValue; }

        static readonly Dictionary<KeyCode, Switch> keys = new Dictionary<KeyCode, Switch>();
        static readonly Dictionary<string, Switch> buttons = new Dictionary<string, Switch>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }
        public static bool multiTouchEnabled = true;
        public static bool simulateMouseWithTouches = true;
        public static bool mousePresent = true;
        public static bool touchSupported = true;
        public static string inputString { get; private set; } = "";

        // ---- the host's and the tests' side ----
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        public static void SetMouseButton(int button, bool held) { Set(keys, KeyCode.Mouse0 + button, held); }
        // Moves the pointer and sets the left button.
        public static void SetMouse(Vector2 position, bool held) { mousePosition = position; SetMouseButton(0, held); }
        public static void SetKey(KeyCode key, bool held) { Set(keys, key, held); }
        public static void SetButton(string name, bool held) { Set(buttons, name, held); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetScroll(Vector2 delta) { mouseScrollDelta = delta; }
        public static void SetInputString(string text) { inputString = text ?? ""; }
        public static void SetTouches(params Touch[] touches) { touchList = (touches ?? new Touch[0]).ToArray(); }
        // Releases everything at once (no Up events) and clears axes and touches.
        public static void Reset()
        {
            keys.Clear(); buttons.Clear(); axes.Clear(); touchList = new Touch[0];
            mousePosition = Vector3.zero; mouseScrollDelta = Vector2.zero; inputString = "";
        }

        static void Set<T>(Dictionary<T, Switch> map, T id, bool held)
        {
            if (!map.TryGetValue(id, out Switch s)) map[id] = s = new Switch();
            if (s.held == held) return;
            s.held = held;
            if (held) s.downFrame = Time.frameCount + 1; else s.upFrame = Time.frameCount + 1;
        }
        static bool Held<T>(Dictionary<T, Switch> map, T id) { return map.TryGetValue(id, out Switch s) && s.held; }
        static bool Changed<T>(Dictionary<T, Switch> map, T id, bool toHeld)
        {
            return map.TryGetValue(id, out Switch s) && (toHeld ? s.downFrame : s.upFrame) == Time.frameCount;
        }

        // ---- the game's side ----
        public static bool GetMouseButton(int button) { return Held(keys, KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return Changed(keys, KeyCode.Mouse0 + button, true); }
        public static bool GetMouseButtonUp(int button) { return Changed(keys, KeyCode.Mouse0 + button, false); }
        public static bool GetKey(KeyCode key) { return Held(keys, key); }
        public static bool GetKeyDown(KeyCode key) { return Changed(keys, key, true); }
        public static bool GetKeyUp(KeyCode key) { return Changed(keys, key, false); }
        public static bool GetKey(string name) { return Held(keys, KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return Changed(keys, KeyFromName(name), true); }
        public static bool GetKeyUp(string name) { return Changed(keys, KeyFromName(name), false); }
        public static bool GetButton(string name) { return Held(buttons, name); }
        public static bool GetButtonDown(string name) { return Changed(buttons, name, true); }
        public static bool GetButtonUp(string name) { return Changed(buttons, name, false); }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
        public static float GetAxisRaw(string name) { float v = GetAxis(name); return v > 0f ? 1f : v < 0f ? -1f : 0f; }
        public static bool anyKey { get { return keys.Values.Any(s => s.held) || buttons.Values.Any(s => s.held); } }
        public static bool anyKeyDown { get { return keys.Values.Concat(buttons.Values).Any(s => s.downFrame == Time.frameCount); } }

        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchList.Length) throw new ArgumentException("Index out of bounds.");
            return touchList[index];
        }

        // Unity's key names: "a", "1", "space", "left shift", "up", "[1]", "f1", "mouse 0".
        static KeyCode KeyFromName(string name)
        {
            string n = (name ?? "").Trim().ToLowerInvariant();
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            if (n.Length == 3 && n[0] == '[' && n[2] == ']' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
            switch (n)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": case "return": return KeyCode.Return;
                case "esc": case "escape": return KeyCode.Escape;
                case "-": return KeyCode.Minus;
                case "=": return KeyCode.Equals;
            }
            if (Enum.TryParse(n.Replace(" ", ""), true, out KeyCode k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
        AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
    }
}

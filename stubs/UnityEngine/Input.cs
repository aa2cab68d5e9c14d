// Stand-in for UnityEngine.Input and KeyCode: keys, mouse buttons, mouse position and wheel that the host presses, moves and turns.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Members are numbered from zero in order, unlike Unity, whose KeyCode values are fixed codes
    /// such as Space = 32 and A = 97, so casts between KeyCode and int differ; Unity's KeyCode also
    /// has many more members.
    /// </summary>
    public enum KeyCode
    {
        None,
        Backspace,
        Delete,
        Tab,
        Clear,
        Return,
        Pause,
        Escape,
        Space,
        Keypad0,
        Keypad1,
        Keypad2,
        Keypad3,
        Keypad4,
        Keypad5,
        Keypad6,
        Keypad7,
        Keypad8,
        Keypad9,
        KeypadPeriod,
        KeypadDivide,
        KeypadMultiply,
        KeypadMinus,
        KeypadPlus,
        KeypadEnter,
        KeypadEquals,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        Insert,
        Home,
        End,
        PageUp,
        PageDown,
        F1,
        F2,
        F3,
        F4,
        F5,
        F6,
        F7,
        F8,
        F9,
        F10,
        F11,
        F12,
        Alpha0,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        Alpha7,
        Alpha8,
        Alpha9,
        Exclaim,
        DoubleQuote,
        Hash,
        Dollar,
        Percent,
        Ampersand,
        Quote,
        LeftParen,
        RightParen,
        Asterisk,
        Plus,
        Comma,
        Minus,
        Period,
        Slash,
        Colon,
        Semicolon,
        Less,
        Equals,
        Greater,
        Question,
        At,
        LeftBracket,
        Backslash,
        RightBracket,
        Caret,
        Underscore,
        BackQuote,
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        I,
        J,
        K,
        L,
        M,
        N,
        O,
        P,
        Q,
        R,
        S,
        T,
        U,
        V,
        W,
        X,
        Y,
        Z,
        Tilde,
        Numlock,
        CapsLock,
        ScrollLock,
        RightShift,
        LeftShift,
        RightControl,
        LeftControl,
        RightAlt,
        LeftAlt,
        LeftCommand,
        RightCommand,
        LeftWindows,
        RightWindows,
        AltGr,
        Help,
        Print,
        SysReq,
        Break,
        Menu,
        Mouse0,
        Mouse1,
        Mouse2,
        Mouse3,
        Mouse4,
        Mouse5,
        Mouse6,
        JoystickButton0,
        JoystickButton1,
        JoystickButton2,
        JoystickButton3,
        JoystickButton4,
        JoystickButton5,
        JoystickButton6,
        JoystickButton7
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        private static CursorLockMode lockMode;

        public static bool visible { get; set; } = true;

        /// <summary>Locking puts the pointer at the centre of the screen, where it stays once unlocked, as in Unity.</summary>
        public static CursorLockMode lockState
        {
            get => lockMode;
            set
            {
                lockMode = value;
                if (value == CursorLockMode.Locked) Input.Centre();
            }
        }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        private static HashSet<KeyCode> heldThisFrame = new HashSet<KeyCode>();
        private static Vector3 mouse, mouseLastFrame, mouseDelta;
        private static float scroll, scrollThisFrame;

        internal static void Press(KeyCode key) => held.Add(key);
        internal static void Release(KeyCode key) => held.Remove(key);
        internal static void MoveMouse(Vector3 position) => mouse = position;
        internal static void Scroll(float amount) => scroll += amount;
        internal static void Centre() => mouse = mouseLastFrame = new Vector3(Screen.width / 2f, Screen.height / 2f);

        internal static void BeginFrame()
        {
            heldLastFrame = heldThisFrame;
            heldThisFrame = new HashSet<KeyCode>(held);
            mouseDelta = mouse - mouseLastFrame;
            mouseLastFrame = mouse;
            scrollThisFrame = scroll;
            scroll = 0f;
        }

        internal static void Reset()
        {
            held.Clear();
            heldLastFrame.Clear();
            heldThisFrame.Clear();
            mouse = mouseLastFrame = mouseDelta = Vector3.zero;
            scroll = scrollThisFrame = 0f;
        }

        public static Vector3 mousePosition => mouse;

        public static bool GetKey(KeyCode key) => heldThisFrame.Contains(key);
        public static bool GetKeyDown(KeyCode key) => heldThisFrame.Contains(key) && !heldLastFrame.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !heldThisFrame.Contains(key) && heldLastFrame.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        /// <summary>
        /// Returns the raw value with no smoothing, so keyboard axes jump straight to -1, 0 or 1;
        /// Unity's GetAxis eases toward them by the axis sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Pair(KeyCode.D, KeyCode.RightArrow) - Pair(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Pair(KeyCode.W, KeyCode.UpArrow) - Pair(KeyCode.S, KeyCode.DownArrow);
                case "Mouse X": return mouseDelta.x;
                case "Mouse Y": return mouseDelta.y;
                case "Mouse ScrollWheel": return scrollThisFrame;
                // Any other name gives 0 here, while Unity throws an ArgumentException for an axis
                // that is not set up.
                default: return 0f;
            }
        }

        private static float Pair(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;

        /// <summary>Unity's key names: "a", "1", "space", "left shift", "escape", "return", "up"...</summary>
        internal static KeyCode KeyFromName(string name)
        {
            var n = name.Trim().ToLowerInvariant();
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return (KeyCode)Enum.Parse(typeof(KeyCode), n.ToUpperInvariant());
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            switch (n)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.Return;
                case "esc": return KeyCode.Escape;
            }
            // Bracketed keypad names such as "[1]" or "[+]", which Unity accepts, match nothing
            // here and reach the exception.
            var compact = n.Replace(" ", "");
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
                if (key.ToString().ToLowerInvariant() == compact) return key;
            throw new ArgumentException($"Input Key named: {name} is unknown");
        }
    }
}

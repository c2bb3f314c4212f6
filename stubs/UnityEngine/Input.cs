// Stand-ins for Unity's Input, Touch, TouchScreenKeyboard, SystemInfo, LayerMask and Handheld: no device, nothing pressed or touched
// but the user's touch that the player gives (PressAt): button 0 down at that screen point in the next frame and up in the frame after,
// as Unity reports a tap; or held (Hold, then mousePosition moved, then Release): down in the next frame, held until it comes up.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1 = 49, A = 97, D = 100, S = 115, W = 119, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319, Mouse0 = 323, Mouse1 = 324 }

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
        public static Vector3 mousePosition { get; set; }
        public static bool anyKey { get { return false; } }
        public static bool anyKeyDown { get { return false; } }
        public static bool mousePresent { get { return false; } }
        public static bool touchSupported { get { return true; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException(nameof(index), "Index out of bounds."); }
        public static Vector3 acceleration { get { return new Vector3(0, -1, 0); } }
        public static string inputString { get { return ""; } }
        public static string compositionString { get { return ""; } }
        public static bool GetMouseButton(int button) { return button == 0 && s_PressedFrame >= 0 && Time.frameCount >= s_PressedFrame && (s_ReleasedFrame < 0 || Time.frameCount < s_ReleasedFrame); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Time.frameCount == s_PressedFrame; }
        static int s_PressedFrame = -1, s_ReleasedFrame = -1;
        public static void PressAt(Vector3 screenPoint) { mousePosition = screenPoint; s_PressedFrame = Time.frameCount + 1; s_ReleasedFrame = s_PressedFrame + 1; }
        public static void Hold(Vector3 screenPoint) { mousePosition = screenPoint; s_PressedFrame = Time.frameCount + 1; s_ReleasedFrame = -1; }
        public static void Release() { s_ReleasedFrame = Time.frameCount + 1; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Time.frameCount == s_ReleasedFrame; }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKey(string name) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetKeyDown(string name) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetKeyUp(string name) { return false; }
        public static bool GetButton(string name) { return name == "Fire1" && GetMouseButton(0); }   // Unity's default input: Fire1 is mouse button 0
        /// <summary>
        /// GetButtonDown and GetButtonUp stay false even in the frames where a tap puts mouse
        /// button 0 down or up, unlike GetButton above, and unlike Unity, where Fire1 down and up
        /// follow mouse button 0 in the default input settings.
        /// </summary>
        public static bool GetButtonDown(string name) { return false; }
        public static bool GetButtonUp(string name) { return false; }
        public static float GetAxis(string name) { return 0f; }
        public static float GetAxisRaw(string name) { return 0f; }
        public static void ResetInputAxes() { }
    }

    public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

    // The on-screen keyboard: opening one records it; a test or the player sets its text and done flag as the user would.
    public class TouchScreenKeyboard
    {
        public static TouchScreenKeyboard Current { get; private set; }
        public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default, true, false, false, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type) { return Open(text, type, true, false, false, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection) { return Open(text, type, autocorrection, false, false, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline) { return Open(text, type, autocorrection, multiline, false, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure) { return Open(text, type, autocorrection, multiline, secure, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert) { return Open(text, type, autocorrection, multiline, secure, alert, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            // Only text and type are kept, and no keyboard appears. The autocorrection, multiline,
            // secure, alert and placeholder arguments are dropped, where Unity passes them to the
            // device's keyboard.
            Current = new TouchScreenKeyboard { text = text ?? "", type = type, active = true };
            return Current;
        }
        public string text { get; set; } = "";
        public TouchScreenKeyboardType type { get; private set; }
        public bool active { get; set; }
        public bool done { get; set; }
        public bool wasCanceled { get; set; }
        public static bool hideInput { get; set; }
        public static bool visible { get { return Current != null && Current.active && !Current.done; } }
        public static bool isSupported { get { return true; } }
        /// <summary>
        /// A zero rectangle always, even while a keyboard is open, unlike Unity, which reports the
        /// screen area the keyboard covers.
        /// </summary>
        public static Rect area { get { return new Rect(0, 0, 0, 0); } }
    }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
    public enum OperatingSystemFamily { Other = 0, MacOSX = 1, Windows = 2, Linux = 3 }

    public static class SystemInfo
    {
        /// <summary>
        /// Settable in this stub, unlike Unity, where deviceUniqueIdentifier and deviceModel are
        /// read-only and come from the device.
        /// </summary>
        public static string deviceUniqueIdentifier { get; set; } = "00000000-0000-0000-0000-000000000000";
        public static string deviceName { get { return "stand-in"; } }
        public static string deviceModel { get; set; } = "stand-in";
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string processorType { get { return "stand-in"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static string graphicsDeviceName { get { return "none"; } }
        public static string graphicsDeviceVendor { get { return "none"; } }
        public static string graphicsDeviceVersion { get { return "none"; } }
        public static int graphicsShaderLevel { get { return 30; } }
        public static bool supportsImageEffects { get { return false; } }
        public static bool supportsRenderTextures { get { return false; } }
        public static bool supportsVibration { get { return false; } }
        public static int maxTextureSize { get { return 4096; } }
    }

    // Layers: Unity's built-in names, and each other name gets the next free user layer (8 up) when first asked for.
    public struct LayerMask
    {
        static readonly List<string> s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        int m_Mask;
        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask m) { return m.m_Mask; }
        public static implicit operator LayerMask(int i) { return new LayerMask { m_Mask = i }; }
        /// <summary>
        /// Unity returns -1 for a name not defined in the project's layer settings. Here an unknown
        /// name is appended instead: the first new name gets 8, and after 24 such names (layers 8
        /// to 31) the next gets -1. The empty-name check keeps "" from matching the unnamed
        /// built-in slots 3, 6 and 7.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (s_Names)
            {
                int i = s_Names.IndexOf(layerName);
                if (i >= 0) return i;
                if (s_Names.Count >= 32) return -1;
                s_Names.Add(layerName);
                return s_Names.Count - 1;
            }
        }
        public static string LayerToName(int layer) { lock (s_Names) return layer >= 0 && layer < s_Names.Count ? s_Names[layer] : ""; }
        public static int GetMask(params string[] layerNames) { int m = 0; foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }

    public static class Handheld
    {
        /// <summary>
        /// Empty bodies. In Unity these drive the device's vibration, full-screen movie player and
        /// activity indicator.
        /// </summary>
        public static void Vibrate() { }
        public static void PlayFullScreenMovie(string path) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static bool use32BitDisplayBuffer { get; set; } = true;
    }
}

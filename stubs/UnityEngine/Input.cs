// Stand-in for the Unity engine: keyboard, mouse and controller input, set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Escape, LeftShift, LeftControl, F, Q, R, Alpha1, Alpha2, Alpha3, Mouse0, Mouse1,
        JoystickButton2, JoystickButton4, JoystickButton5, JoystickButton7
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>True only on the frame the key goes down.</summary>
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldLastFrame.Contains(key);

        /// <summary>0 for an axis nobody set.</summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        internal static void SetKey(KeyCode key, bool down)
        {
            // A key pressed again before any frame saw it released still goes down anew; one still
            // held stays held.
            if (!down)
                held.Remove(key);
            else if (held.Add(key))
                heldLastFrame.Remove(key);
        }

        internal static void EndFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
        }

        internal static void Clear()
        {
            held.Clear();
            heldLastFrame.Clear();
            axes.Clear();
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }
}

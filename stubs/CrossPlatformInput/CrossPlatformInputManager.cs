// Stands in for Unity Standard Assets' CrossPlatformInputManager (CrossPlatformInput), as built for
// phones: virtual axes and buttons, set by the on-screen controls (or a test) and read by the scripts.
// A button press is counted as Standard Assets counts it: GetButtonDown is true in the one frame that
// follows the press (the frame whose scripts first see it). The virtual input belongs to one program
// run: after the host resets the world, it starts empty again.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, VirtualButton> buttons = new Dictionary<string, VirtualButton>();

        class VirtualButton
        {
            public bool pressed;
            public int lastPressedFrame = -5;
        }

        static CrossPlatformInputManager()
        {
            Host.Resetting += () => { axes.Clear(); buttons.Clear(); };
        }

        public static float GetAxis(string name) => axes.TryGetValue(name, out var value) ? value : 0f;

        public static void SetAxis(string name, float value) => axes[name] = value;

        public static bool GetButton(string name) => Button(name).pressed;

        public static bool GetButtonDown(string name) => Button(name).lastPressedFrame - Time.frameCount == -1;

        public static void SetButtonDown(string name)
        {
            var button = Button(name);
            if (button.pressed) return;
            button.pressed = true;
            button.lastPressedFrame = Time.frameCount;
        }

        public static void SetButtonUp(string name) => Button(name).pressed = false;

        static VirtualButton Button(string name)
        {
            if (!buttons.TryGetValue(name, out var button)) buttons[name] = button = new VirtualButton();
            return button;
        }
    }
}

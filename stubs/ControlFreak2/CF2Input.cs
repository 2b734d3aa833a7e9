// Stand-in for Control Freak 2's input (ControlFreak2.CF2Input): the on-screen buttons and sticks, set by the host's
// hold/release/tap/axis commands and by the tests between frames. A press or release takes effect with the next frame;
// "down" and "up" are true for exactly that one frame.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        class ButtonState
        {
            public int downFrame = -1, upFrame = -1;
        }

        static readonly Dictionary<string, ButtonState> buttons = new Dictionary<string, ButtonState>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static CF2Input()
        {
            EnginePlayer.OnReset += () => { buttons.Clear(); axes.Clear(); };
        }

        static ButtonState Button(string name)
        {
            ButtonState b;
            if (!buttons.TryGetValue(name, out b)) buttons[name] = b = new ButtonState();
            return b;
        }

        // Held from the next frame on.
        public static void Hold(string button)
        {
            var b = Button(button);
            if (GetButtonAt(b, Time.frameCount + 1)) return;
            b.downFrame = Time.frameCount + 1;
        }

        // Up on the next frame (or, held just now, on the one after the press).
        public static void Release(string button)
        {
            var b = Button(button);
            if (!GetButtonAt(b, Time.frameCount + 1)) return;
            b.upFrame = System.Math.Max(Time.frameCount + 1, b.downFrame + 1);
        }

        // Down on the next frame, up on the one after.
        public static void Tap(string button)
        {
            var b = Button(button);
            b.downFrame = Time.frameCount + 1;
            b.upFrame = Time.frameCount + 2;
        }

        public static void SetAxis(string axis, float value) { axes[axis] = Mathf.Clamp(value, -1f, 1f); }

        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static bool GetButton(string buttonName)
        {
            ButtonState b;
            return buttons.TryGetValue(buttonName, out b) && GetButtonAt(b, Time.frameCount);
        }

        public static bool GetButtonDown(string buttonName)
        {
            ButtonState b;
            return buttons.TryGetValue(buttonName, out b) && b.downFrame == Time.frameCount;
        }

        static bool GetButtonAt(ButtonState b, int frame)
        {
            return b.downFrame >= 0 && b.downFrame <= frame && (b.upFrame < b.downFrame || frame < b.upFrame);
        }
    }
}

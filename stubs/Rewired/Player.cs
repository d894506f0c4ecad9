// Stand-in for Rewired's Player (gamepad library not available here): button and axis state set by the start.
using System.Collections.Generic;

namespace Rewired
{
    public sealed class Player
    {
        /// <summary>
        /// Joysticks stays empty unless filled by hand, while Rewired lists the player's connected
        /// joysticks.
        /// </summary>
        public readonly ControllerHelper controllers = new ControllerHelper();

        private readonly Dictionary<string, bool> held = new Dictionary<string, bool>();
        private readonly Dictionary<string, bool> previous = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private int lastFrame = -1;

        internal Player()
        {
        }

        // Stand-in feeding member: the start holds or releases an action before the frame is stepped.
        public void setButton(string action, bool isHeld)
        {
            sync();
            held[action] = isHeld;
        }

        // Stand-in feeding member: the start moves an axis.
        public void setAxis(string axis, float value)
        {
            axes[axis] = value;
        }

        public bool GetButton(string action)
        {
            sync();
            return isHeld(held, action);
        }

        // True only in the frame in which the action went from up to down.
        public bool GetButtonDown(string action)
        {
            sync();
            return isHeld(held, action) && !isHeld(previous, action);
        }

        public float GetAxisRaw(string axis)
        {
            float v;
            return axes.TryGetValue(axis, out v) ? v : 0f;
        }

        internal void clear()
        {
            held.Clear();
            previous.Clear();
            axes.Clear();
            controllers.Joysticks.Clear();
            lastFrame = -1;
        }

        // On the first look in a new frame, what was held until now becomes the previous frame's state.
        private void sync()
        {
            int frame = UnityEngine.Time.frameCount;
            if (frame == lastFrame)
                return;
            previous.Clear();
            foreach (KeyValuePair<string, bool> kv in held)
                previous[kv.Key] = kv.Value;
            lastFrame = frame;
        }

        private static bool isHeld(Dictionary<string, bool> state, string action)
        {
            bool v;
            return state.TryGetValue(action, out v) && v;
        }

        public sealed class ControllerHelper
        {
            public readonly List<Joystick> Joysticks = new List<Joystick>();
        }
    }
}

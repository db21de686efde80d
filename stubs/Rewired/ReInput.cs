// Stand-in for Rewired (input): the players' buttons and axes, which the host sets from its input lines
// (press NAME / release NAME / axis NAME VALUE) through ReInput.Press, Release and SetAxis. A pressed
// button is held from the next frame until released: GetButtonDown holds on its first frame only,
// GetButtonUp on the frame after the release. The host's input counts as the keyboard's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType { Keyboard, Mouse, Joystick, Custom }

    public static class ReInput
    {
        public static bool isReady => true;
        public static PlayerHelper players { get; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();
        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;

        /// <summary>The host's lines: a button pressed or released from the next frame, an axis value held until changed.</summary>
        public static void Press(string action) => Buttons.Set(action, true);
        public static void Release(string action) => Buttons.Set(action, false);
        public static void SetAxis(string action, float value)
        {
            Buttons.axes[action] = value;
            Buttons.lastActive = controllers.Keyboard;
        }

        public sealed class PlayerHelper
        {
            readonly List<Player> all = new List<Player>();

            public Player GetPlayer(string name)
            {
                Player player = all.FirstOrDefault(p => p.name == name);
                if (player == null) all.Add(player = new Player(name));
                return player;
            }
        }

        public sealed class ControllerHelper
        {
            public Keyboard Keyboard { get; } = new Keyboard();
            public Mouse Mouse { get; } = new Mouse();
            public IList<Controller> Controllers => new Controller[] { Keyboard, Mouse };

            public bool GetAnyButtonDown(ControllerType type) => Controllers.Any(c => c.type == type && c.GetAnyButtonDown());
            public Controller GetLastActiveController() => Buttons.lastActive;
            public Joystick[] GetJoysticks() => new Joystick[0];
        }
    }

    /// <summary>The state of the actions that the host sets, read by every player.</summary>
    internal static class Buttons
    {
        sealed class State
        {
            public bool held;
            public int changedFrame = -1;
        }

        static readonly Dictionary<string, State> states = new Dictionary<string, State>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Controller lastActive;

        internal static void Set(string action, bool down)
        {
            if (!states.TryGetValue(action, out State s)) states[action] = s = new State();
            lastActive = ReInput.controllers.Keyboard;
            if (s.held == down) return;
            s.held = down;
            int next = Time.frameCount + 1;
            // Pressed and released again before the next frame: no change is seen.
            s.changedFrame = s.changedFrame == next ? -1 : next;
        }

        internal static bool Held(string action) => states.TryGetValue(action, out State s) && s.held;
        internal static bool Down(string action) => states.TryGetValue(action, out State s) && s.held && s.changedFrame == Time.frameCount;
        internal static bool Up(string action) => states.TryGetValue(action, out State s) && !s.held && s.changedFrame == Time.frameCount;
        internal static bool AnyHeld => states.Keys.Any(Held);
        internal static bool AnyDown => states.Keys.Any(Down);
        internal static float Axis(string action) => axes.TryGetValue(action, out float value) ? value : 0f;

        static Dictionary<string, string[]> categories;

        /// <summary>The actions of each map category that data/rewired/map_categories.json lists.</summary>
        internal static Dictionary<string, string[]> Categories => categories ??=
            JsonConvert.DeserializeObject<Dictionary<string, string[]>>(File.ReadAllText(Path.Combine(Assets.DataRoot, "rewired", "map_categories.json")));
    }

    /// <summary>Sent when a controller connects; the stand-in has no devices to connect.</summary>
    public sealed class ControllerStatusChangedEventArgs : EventArgs
    {
        public int controllerId { get; internal set; }
        public ControllerType controllerType { get; internal set; }
    }
}

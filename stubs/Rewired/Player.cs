// Stand-in for Rewired's Player and controllers: the buttons and axes of the actions that the host sets
// (see ReInput), the controllers given to a player and its controller maps, held by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rewired
{
    public sealed class Player
    {
        internal Player(string name)
        {
            this.name = name;
            controllers = new ControllerHelper();
        }

        public string name { get; }
        public ControllerHelper controllers { get; }

        public bool GetButton(string actionName) => Buttons.Held(actionName);
        public bool GetButtonDown(string actionName) => Buttons.Down(actionName);
        public bool GetButtonUp(string actionName) => Buttons.Up(actionName);
        public float GetAxis(string actionName) => Buttons.Axis(actionName);

        public sealed class ControllerHelper
        {
            readonly List<(ControllerType type, int id)> assigned = new List<(ControllerType, int)>();

            public MapHelper maps { get; } = new MapHelper();

            public void AddController(ControllerType controllerType, int controllerId, bool removeFromOtherPlayers)
            {
                if (!assigned.Contains((controllerType, controllerId))) assigned.Add((controllerType, controllerId));
            }

            public Controller GetLastActiveController() => Buttons.lastActive;

            public sealed class MapHelper
            {
                readonly List<ControllerMap> all = new List<ControllerMap>();

                public IEnumerable<ControllerMap> GetAllMaps() => all;

                public void SetMapsEnabled(bool state, ControllerType controllerType, string categoryName, string layoutName)
                {
                    ControllerMap map = all.FirstOrDefault(m => m.controllerType == controllerType && m.categoryName == categoryName && m.layoutName == layoutName);
                    if (map == null) all.Add(map = new ControllerMap(controllerType, categoryName, layoutName));
                    map.enabled = state;
                }
            }
        }
    }

    public sealed class ControllerMap
    {
        internal ControllerMap(ControllerType controllerType, string categoryName, string layoutName)
        {
            this.controllerType = controllerType;
            this.categoryName = categoryName;
            this.layoutName = layoutName;
        }

        public ControllerType controllerType { get; }
        public string categoryName { get; }
        public string layoutName { get; }
        public bool enabled { get; set; }
    }

    public abstract class Controller
    {
        protected Controller(string name, ControllerType type)
        {
            this.name = name;
            this.type = type;
        }

        public string name { get; }
        public ControllerType type { get; }
        public Guid hardwareTypeGuid => Guid.Empty;

        public virtual bool GetAnyButton() => false;
        public virtual bool GetAnyButtonDown() => false;
    }

    /// <summary>The host's input lines come through the keyboard.</summary>
    public sealed class Keyboard : Controller
    {
        internal Keyboard() : base("Keyboard", ControllerType.Keyboard) { }
        public override bool GetAnyButton() => Buttons.AnyHeld;
        public override bool GetAnyButtonDown() => Buttons.AnyDown;
    }

    public sealed class Mouse : Controller
    {
        internal Mouse() : base("Mouse", ControllerType.Mouse) { }
    }

    public sealed class Joystick : Controller
    {
        Joystick() : base("Joystick", ControllerType.Joystick) { }
    }
}

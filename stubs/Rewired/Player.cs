// Stand-in for Rewired's Player and controllers: the buttons and axes of the actions that the host sets
// (see ReInput), the controllers given to a player and its controller maps, held by name. The actions that
// data/rewired/map_categories.json puts in a map category are read only while the player has such a map enabled.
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

        public bool GetButton(string actionName) => Mapped(actionName) && Buttons.Held(actionName);
        public bool GetButtonDown(string actionName) => Mapped(actionName) && Buttons.Down(actionName);
        public bool GetButtonUp(string actionName) => Mapped(actionName) && Buttons.Up(actionName);
        public float GetAxis(string actionName) => Mapped(actionName) ? Buttons.Axis(actionName) : 0f;

        /// <summary>An action that a map category holds is read only while a map of that category is enabled.</summary>
        bool Mapped(string actionName) =>
            !Buttons.Categories.Values.Any(actions => actions.Contains(actionName)) ||
            controllers.maps.GetAllMaps().Any(m => m.enabled && Buttons.Categories.TryGetValue(m.categoryName, out string[] actions) && actions.Contains(actionName));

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

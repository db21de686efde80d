// Stand-in for the Unity engine's UnityEngine.EventSystems: the event system (the current one and its selected object),
// the event data, the handler interfaces and ExecuteEvents, which sends an event to the handlers on one object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();
        GameObject selected;

        /// <summary>The first enabled event system.</summary>
        public static EventSystem current => enabledSystems.Count > 0 ? enabledSystems[0] : null;

        public GameObject currentSelectedGameObject => selected;

        /// <summary>Moves the selection: the old object gets a deselect event, the new one a select event.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == this.selected) return;
            var data = new BaseEventData(this);
            ExecuteEvents.Execute(this.selected, data, ExecuteEvents.deselectHandler);
            this.selected = selected;
            ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
        }

        internal override void OnEngineEnable() => enabledSystems.Add(this);
        internal override void OnEngineDisable() => enabledSystems.Remove(this);
    }

    public class BaseEventData
    {
        readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }

        public GameObject selectedObject
        {
            get => eventSystem.currentSelectedGameObject;
            set => eventSystem.SetSelectedGameObject(value);
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<ISelectHandler> selectHandler { get; } = (handler, data) => handler.OnSelect(data);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (handler, data) => handler.OnDeselect(data);
        public static EventFunction<ISubmitHandler> submitHandler { get; } = (handler, data) => handler.OnSubmit(data);

        /// <summary>Calls the functor on each active and enabled component of the target that handles T; true if any did.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            var handlers = new List<T>();
            foreach (T handler in target.GetComponents<T>())
                if (!(handler is Behaviour b) || b.isActiveAndEnabled) handlers.Add(handler);
            foreach (T handler in handlers) functor(handler, eventData);
            return handlers.Count > 0;
        }
    }
}

// Stand-in for the Unity engine's UnityEngine.Events: UnityAction and UnityEvent. An event holds the calls set in the
// inspector (serialised, so prefabs and their copies keep them; in data, "m_PersistentCalls": [ { "m_Target": "#Root/Menu",
// "m_MethodName": "OnCredits", "m_ObjectArgument": ..., "m_Argument": "0.5" } ]) and the listeners added at run time
// (not serialised: a copy starts without them). Invoke runs the inspector's calls first, then the runtime listeners.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();


    /// <summary>A call set in the inspector: a public method by name on the target (a GameObject's own or its
    /// components'), given the static argument if one is set (an object path names a GameObject or its component), else the event's
    /// own argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public Object m_ObjectArgument;
        public string m_Argument;

        internal void Invoke(object[] eventArgs)
        {
            if (!Object.Alive(m_Target) || string.IsNullOrEmpty(m_MethodName)) return;
            IEnumerable<object> targets = m_Target is GameObject go ? new object[] { go }.Concat(go.GetComponents<Component>()) : new object[] { m_Target };
            foreach (object target in targets)
            {
                MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == m_MethodName && m.GetParameters().Length <= 1);
                if (method == null) continue;
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = parameters.Length == 0 ? null : new[] { Argument(parameters[0].ParameterType, eventArgs) };
                try { method.Invoke(target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
                return;
            }
            Debug.LogError("UnityEvent: no method " + m_MethodName + " on " + m_Target.name);
        }

        object Argument(Type type, object[] eventArgs)
        {
            if (m_ObjectArgument != null && type.IsInstanceOfType(m_ObjectArgument)) return m_ObjectArgument;
            if (m_ObjectArgument is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (!string.IsNullOrEmpty(m_Argument)) return type.IsEnum ? Enum.Parse(type, m_Argument) : Convert.ChangeType(m_Argument, type, CultureInfo.InvariantCulture);
            if (eventArgs.Length == 1 && (eventArgs[0] == null || type.IsInstanceOfType(eventArgs[0]))) return eventArgs[0];
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        protected void InvokePersistent(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray()) call.Invoke(args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction listener in listeners.ToArray()) listener?.Invoke();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) => InvokePersistent(arg0);
    }
}

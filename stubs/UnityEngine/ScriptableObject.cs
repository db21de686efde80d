// Stand-in for the Unity engine's ScriptableObject: a data asset that gets Awake and OnEnable when created.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialized.FillDefaults(instance);
            instance.Wake();
            return instance;
        }

        internal void Wake()
        {
            Messages.Call(this, "Awake");
            Messages.Call(this, "OnEnable");
        }

        internal override void DestroyNow()
        {
            Messages.Call(this, "OnDisable");
            Messages.Call(this, "OnDestroy");
            base.DestroyNow();
        }
    }
}

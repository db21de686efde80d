/*
 * Turns Unity lifecycle messages into virtual hooks for subclasses bound to the required Entity on
 * the same object. Awake caches the Entity, registers OnSelfEvent and calls GetReferences;
 * enabling calls Initialize and disabling calls Reset. Update withholds OnUpdate until
 * Globals.Instance tests true, then calls OnGlobalsLoaded once before it; LateUpdate forwards with
 * no check.
 */
using UnityEngine;

namespace yaga.code.engine
{
    [RequireComponent(typeof(Entity))]
    public class YagaBehaviour : MonoBehaviour
    {
        protected Entity entity;
        /// <summary>
        /// Set once Update has seen Globals.Instance and run OnGlobalsLoaded; only Awake clears it,
        /// so that hook runs once per component lifetime, not per enable.
        /// </summary>
        private bool isGlobalsLoaded;

        public int EntityId
        {
            get { return entity.Id; }
        }

        public Entity Entity
        {
            get { return entity; }
        }

        protected string EntityName
        {
            get { return entity.EntityName; }
        }

        private void Awake()
        {
            // entity stays null until Awake, so EntityId, Entity, EntityName and AddEntityTag
            // throw if used earlier.
            entity = GetComponent<Entity>();
            entity.RegisterForEvents(OnSelfEvent);
            GetReferences();
            isGlobalsLoaded = false;
        }

        private void OnEnable()
        {
            Initialize();
        }

        private void OnDisable()
        {
            Reset();
        }

        private void Destroy()
        {
            entity.UnregisterFromEvents(OnSelfEvent);
            OnDestroy();
        }

        private void Update()
        {
            if (!isGlobalsLoaded)
            {
                if (!yaga.code.game.utils.Globals.Instance)
                {
                    return;
                }
                OnGlobalsLoaded();
                isGlobalsLoaded = true;
            }
            OnUpdate();
        }

        private void FixedUpdate()
        {
            // This only tests the flag and Globals.Instance and never calls OnGlobalsLoaded, so
            // once Globals exists OnFixedUpdate can run before the first Update has called
            // OnGlobalsLoaded.
            if (!isGlobalsLoaded && !yaga.code.game.utils.Globals.Instance)
            {
                return;
            }
            OnFixedUpdate();
        }

        private void LateUpdate()
        {
            OnLateUpdate();
        }

        public virtual void GetReferences()
        {
        }

        public virtual void Initialize()
        {
        }

        public virtual void Reset()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnFixedUpdate()
        {
        }

        public virtual void OnLateUpdate()
        {
        }

        public virtual void OnDestroy()
        {
        }

        protected virtual void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
        }

        protected virtual void OnGlobalsLoaded()
        {
        }

        public void AddEntityTag(string tag)
        {
            entity.AddTag(tag);
        }
    }
}

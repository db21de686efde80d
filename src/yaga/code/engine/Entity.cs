using System;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine.systems;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.engine
{
    /// <summary>
    /// The game object's identity: a unique id, a name, tags, its own time scale and its
    /// self-events. A self-event reaches, at once, every handler given to RegisterForEvents.
    /// </summary>
    public class Entity : MonoBehaviour
    {
        public delegate void EntityEvent(uint eventId, YagaEventArgs eventArgs);

        public const uint EventDeath = YagaEvents.EntityKilled;
        public const uint EventHit = YagaEvents.Hit;
        public const uint EventDestroySelf = YagaEvents.Destroyed;
        public const uint EventCombatMoveFinished = YagaEvents.CombatMoveEnded;
        public const uint EventPathfinderFinished = YagaEvents.ReachedTarget;

        /// <summary>
        /// How far above its origin the body's centre sits, used to place hit points.
        /// </summary>
        [Serializable]
        public class Size
        {
            public float OffsetFromOrigin;
        }

        static int lastId;

        public string EntityName;
        public TagList Tags = new TagList();
        public Size EntitySize = new Size();

        private readonly List<EntityEvent> handlers = new List<EntityEvent>();

        public int Id { get; } = ++lastId;
        public bool IsDead { get; set; }
        public float TimeScaleMultiplier { get; set; } = 1f;
        public float TimeScaleBase { get; set; } = 1f;

        /// <summary>
        /// Once the game runs, a woken entity is announced on the bus, so systems such as the
        /// world charms reach entities that spawn after them.
        /// </summary>
        private void Awake()
        {
            EntityStore.Register(this);
            if (Globals.Instance)
            {
                Globals.Instance.Events.PostPersistentEvent(YagaEvents.EntitySpawned, new EntityRefEventArgs { entity = this });
            }
        }

        private void OnDestroy()
        {
            EntityStore.Unregister(this);
        }

        public void RegisterForEvents(EntityEvent handler)
        {
            handlers.Add(handler);
        }

        public void UnregisterFromEvents(EntityEvent handler)
        {
            handlers.Remove(handler);
        }

        public void PostSelfEvent(uint eventId, YagaEventArgs eventArgs = null)
        {
            switch (eventId)
            {
                case EventDeath:
                    IsDead = true;
                    break;
                case YagaEvents.CollidersChanged:
                    if (eventArgs is CollidersChangedEventArgs colliders) CollidersEnable(colliders.Enabled);
                    break;
            }

            foreach (EntityEvent handler in handlers.ToArray())
            {
                handler(eventId, eventArgs);
            }

            if (eventId == EventDestroySelf)
            {
                gameObject.Recycle();
            }
        }

        public bool HasTag(string tag) => Tags.HasTag(tag);

        public bool HasAllTags(TagList tags) => Tags.HasAll(tags);

        public bool HasAllTags(string[] tags) => Tags.HasAll(new TagList(tags));

        public void AddTag(string tag)
        {
            if (!Tags.HasTag(tag)) Tags.Add(tag);
        }

        public void RemoveTag(string tag) => Tags.Remove(tag);

        public float GetElapsedGameTime() => YagaTime.GetElapsedGameTime(this);

        public void MovementEnable(bool enable)
        {
            MovementData movement = GetComponent<MovementData>();
            if (movement != null) movement.MovementEnable(enable);
        }

        public void CollidersEnable(bool enable)
        {
            foreach (Collider2D c in GetComponentsInChildren<Collider2D>(true)) c.enabled = enable;
        }

        public void CollidersSetTrigger(bool isTrigger)
        {
            foreach (Collider2D c in GetComponentsInChildren<Collider2D>(true)) c.isTrigger = isTrigger;
        }

        /// <summary>
        /// Takes the entity out of play: no movement, no colliders.
        /// </summary>
        public void DisableEntity()
        {
            MovementEnable(false);
            CollidersEnable(false);
        }

        public void ChangeAnimation(string animationName, bool loop = false, float timeScale = 1f)
        {
            PostSelfEvent(YagaEvents.AnimationChanging, new AnimationChangingEventArgs { AnimationName = animationName, Loop = loop, TimeScale = timeScale });
        }
    }
}

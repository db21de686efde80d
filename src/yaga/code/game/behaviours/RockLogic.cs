/*
 * When the rock's entity is destroyed, returns its object to the pool. It then posts the bounds of
 * its BoxCollider2D as an obstacle-bounds event on the global bus.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    class RockLogic : YagaBehaviour
    {

        public RockLogic() { }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            switch (eventId)
            {
                case YagaEvents.Destroyed:
                    OnDestroyed(eventArgs);
                    break;
            }
        }

        void OnDestroyed(YagaEventArgs eventArgs)
        {
            ObjectPool.Recycle(gameObject);

            BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();

            YagaBusSystem bus = Globals.Instance.Events;
            uint eventType = YagaEvents.OBSTACLE_COLLIDER_BOUNDS;

            // The collider bounds go into the event args and are posted as a persistent event, so
            // receivers get the area the rock covered.
            ObstacleColliderBoundsEventArgs args = new ObstacleColliderBoundsEventArgs();
            args.ColliderBounds = boxCollider2D.bounds;
            bus.PostPersistentEvent(eventType, args);
        }
    }
}

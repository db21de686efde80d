/*
 * Buff effect that, while its holder is dodging, pushes away entities on the chosen layers within
 * a 0.5 radius. OnApply has to run before events arrive: it caches the holder's CharacterState and
 * creates the collision memory that stops one entity being pushed again on every frame. Each
 * update ages that memory by the elapsed game time. It then posts a pushback event on each entity
 * not yet remembered, using the holder's movement weight. OnRemoved clears the memory and drops
 * the cached state.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Pushback while dodging")]
    class PushbackWhileDodging : BuffEffect
    {
        /// <summary>
        /// Holds the entities already pushed. OnApply configures it with SetProperties(1f, 1f), and
        /// it is aged on every update during a dodge.
        /// </summary>
        private CollisionHitMemory collisionMemory;
        public LayerMask CollisionLayer;
        public float PushDistance = 3f;
        private CharacterState state;
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.Update && state.HasActiveState(LifecycleState.Dodging))
            { 

                collisionMemory.Update(buffTarget.GetElapsedGameTime());
                Collider2D[] hits = Physics2D.OverlapCircleAll(buffTarget.transform.position, 0.5f, CollisionLayer);
                if (hits.Length > 0)
                {
                    foreach (var col in hits)
                    {
                        var entity = col.GetComponent<Entity>();
                        MovementData mov = buffTarget.GetComponent<MovementData>();
                        // Remembered entities are skipped. Each entity is recorded before the null
                        // check, so colliders without an Entity are also passed to Remember.
                        if (collisionMemory.IsRemembered(entity))
                            continue;
                        collisionMemory.Remember(entity);
                        if (entity)
                        {
                            var e = entity;
                            var ev = Globals.Instance.EventIndexModule.GetEventId(Strings.Events.PUSHBACK);
                            PushbackEventArgs ea = new PushbackEventArgs();

                            ea.Distance = PushDistance;
                            ea.PusherPosition = buffTarget.transform.position;
                            ea.PushbackCurve = Globals.Instance.GameFeelTweakables.PushbackCurve;
                            ea.PusherWeight = mov.Weight;

                            e.PostSelfEvent(ev, ea);
                        }
                    }
                }
            }

            base.OnBuffEvent(eventId, buffTarget, other);
        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            state = buffTarget.GetComponent<CharacterState>();
            collisionMemory = new CollisionHitMemory();
            collisionMemory.SetProperties(1f, 1f);
            base.OnApply(buffTarget, buffDuration);
        }

        public override void OnRemoved(Entity buffTarget)
        {
            collisionMemory.Clear();
            state = null;
            base.OnRemoved(buffTarget);
        }
    }
}

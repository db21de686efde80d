/*
 * Applies a configured buff to buff holders around the buff target each time a combat move flagged
 * as a magic item starts. OnApply stores the target. Once the buff reports Applied, OnBuffEvent
 * hands CM_STARTED, a fixed key and a cached callback to the global event system.
 * OnCombatMoveStarted filters for magic moves, and ApplyBuff then does a circle overlap and rolls
 * once per collider.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    internal class AddBuffOnMagicUse : BuffEffect
    {
        public float                EffectRadius   = 5f;
        public LayerMask            CollisionLayer;
        public Buff                 BuffToApply;
        public List<GameObject>     VFX;
        
        [Range(0, 1)] public float  BuffProbability = 1f;
        
        private const string UniqueId = "AddBuffOnMagicUse";

        private Entity                                  buffTarget;
        private engine.systems.YagaBusSystem.FrameEventCallback OnCombatMoveStarted_cb;

        private void Start()
        {
            // Cached once in Start so every ProcessPersistentEvents call receives the same
            // delegate instance rather than a new one per call.
            OnCombatMoveStarted_cb = OnCombatMoveStarted;
        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.buffTarget = buffTarget;
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.Applied)
                Globals.Instance.Events.ProcessPersistentEvents(game.combat.CombatMoveEvents.CM_STARTED, UniqueId, OnCombatMoveStarted_cb);
                
            base.OnBuffEvent(eventId, buffTarget, other, null);
        }
        
        private void OnCombatMoveStarted(YagaEventArgs eventArgs)
        {
            // Guards against the event arriving before OnApply has stored a target.
            if (buffTarget == null)
                return;
            
            var castedArgs = eventArgs as CombatMoveEventArgs;

            if (castedArgs.Settings.IsMagicItem)
            {
                ApplyBuff(buffTarget);
            }
        }
        
        private void ApplyBuff(Entity buffTarget)
        {
            // Only colliders on CollisionLayer within EffectRadius world units of the target's
            // position count; with the default 5, a collider 6 units away is ignored.
            var allCols = Physics2D.OverlapCircleAll(buffTarget.transform.position, EffectRadius, CollisionLayer);

            if (allCols.Length > 0)
            {
                foreach (var col in allCols)
                {
                    var  buffHolder = col.GetComponent<BuffHolder>();
            
                    // Each collider gets its own roll: with BuffProbability 0.25 roughly a quarter
                    // of holders receive the buff, and with 0 none do. An object with several
                    // colliders in range is rolled once per collider.
                    if (buffHolder && Random.Range(0f, 1f) < BuffProbability)
                    {
                        buffHolder.AddBuff(BuffToApply);
                        
                        // Every VFX prefab in the list is spawned at the holder that just received
                        // the buff, so nothing spawns for holders that failed the roll.
                        foreach (var vfx in VFX)
                        {
                            vfx.Spawn(buffHolder.transform);
                        }
                    }
                }
            }
        }
    }
}

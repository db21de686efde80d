/*
 * Chains hammer hits across enemies. Each hit on an Enemy-layer entity is recorded in the hammer's
 * ChainHitMemory. Unless the chain is full, the hammer is then sent to another living enemy in
 * range that is not yet in that memory, or carries on if none qualifies. OnInit empties the
 * memory, so each initialisation starts a new chain.
 */
using System.Linq;
using yaga.code.engine;
using yaga.code.game.utils;
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.damagers;

namespace yaga.code.game.combat.datatypes
{
    [CreateAssetMenu(menuName = "Yaga/Crafting/HammerExtensions/ChainEnemies")]
    public class HE_ChainEnemies : HammerExtension
    {
        public float NextTargetSearchRange;
        public float MaxChainLength;
        
        private RaycastHit2D[] hits;

        public override void OnInit(DMG_FlyingHammer hammer)
        {
            hammer.ExtensionsData.ChainHitMemory.Clear();
        }

        public override void OnHammerHit(DMG_FlyingHammer hammer, Entity other, Vector2 direction)
        {
            base.OnHammerHit(hammer, other, direction);
            
            // Hits on entities outside the Enemy layer neither extend nor end the chain.
            if (other.gameObject.layer != LayerMask.NameToLayer("Enemy"))
                return;

            hammer.ExtensionsData.ChainHitMemory.Add(other);

            // The memory is a set, so repeat hits do not grow it. With MaxChainLength 3, the third
            // distinct enemy ends chaining and the hammer keeps its current objective.
            if (hammer.ExtensionsData.ChainHitMemory.Count >= MaxChainLength)
                return;
            
            Collider2D[] hits = YagaPhysics.GetAllEnemies(hammer.transform.position, NextTargetSearchRange, 1 << LayerMask.NameToLayer("Enemy"), out var hitCount);

            // When no enemy is found, the method returns without CarryOnFromTarget. This differs
            // from the case below, where enemies are found but none qualify.
            if (hitCount == 0)
                return;

            Entity chainTarget = null;

            // Takes the first qualifying collider in array order, which is not checked to be the
            // closest; null entries are skipped.
            foreach (var collider in hits)
            {
                if (collider == null)
                    continue;

                var entity = collider.GetComponent<Entity>();
                
                if (entity == null)
                    continue;

                if (entity.IsDead)
                    continue;

                if (hammer.ExtensionsData.ChainHitMemory.Contains(entity))
                    continue;

                chainTarget = entity;
                break;
            }

            if (chainTarget != null)
            {
                hammer.State.SetObjective(chainTarget.transform, hammer.BaseSpeed, hammer.DefaultOutgoingSpeed, HammerObjectivesPriority);
            }
            else
            {
                hammer.CarryOnFromTarget();
            }
        }
    }
}

/*
 * On a hammer call, looks for enemies within NextTargetSearchRange of the hammer. It sends the
 * hammer at the first living one not in its collision memory and pays the bad-luck cost only when
 * such a target is found. Otherwise the call is left untouched.
 */
using yaga.code.engine;
using yaga.code.game.utils;
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.damagers;

namespace yaga.code.game.combat.datatypes
{
    [CreateAssetMenu(menuName = "Yaga/Crafting/HammerExtensions/FlyToNearestOnCall")]
    public class HE_FlyToNearestOnCall : HammerExtension
    {
        public float NextTargetSearchRange;
        
        private RaycastHit2D[] hits;

        public override void OnHammerCall(DMG_FlyingHammer hammer)
        {
            Collider2D[] hits = YagaPhysics.GetAllEnemies(hammer.transform.position, NextTargetSearchRange, 1 << LayerMask.NameToLayer("Enemy"), out var hitCount);

            if (hitCount == 0)
                return;

            Entity chainTarget = null;

            // Picks the first qualifying collider in the order returned; nothing here checks that
            // it is the nearest.
            foreach (var collider in hits)
            {
                if (collider == null)
                    continue;

                var entity = collider.GetComponent<Entity>();
                
                if(entity == null || entity.IsDead)
                    continue;

                // Entities remembered in the hammer's collision memory are skipped, so the hammer
                // is not sent at one it has already hit.
                if (hammer.CollisionHitMemory.IsRemembered(entity))
                    continue;

                chainTarget = entity;
                break;
            }

            if (chainTarget != null)
            {
                PayBadLuckCost(hammer);
                
                hammer.State.SetObjective(chainTarget.transform, hammer.BaseSpeed, hammer.DefaultOutgoingSpeed, HammerObjectivesPriority);
            }
        }
    }
}

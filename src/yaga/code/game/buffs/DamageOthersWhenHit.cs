/*
 * When the buff target is hit, spawns EffectPrefab at the other entity of the hit event and deals
 * a fixed amount of pure damage from the target to that entity.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Damage others when hit")]
    class DamageOthersWhenHit: BuffEffect
    {
        public GameObject EffectPrefab;
        public float Damage = 5f;

        public override void OnBuffEvent(global::BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.WasHit)
            {
                // A hit reported without another entity does nothing beyond the base handling.
                if (other)
                {
                    EffectPrefab.Spawn(other.transform.position);
                    CombatRules.DealPureDamage(buffTarget, other, Damage);
                }
            }

            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}

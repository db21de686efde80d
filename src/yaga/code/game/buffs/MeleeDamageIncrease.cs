/*
 * Adds DamageBonus as pure damage to whatever the bearer hits with a melee attack, reacting to the
 * HasHitOther buff event.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;

namespace yaga.code.game.buffs
{
    /// <summary>
    /// Passive buff that adds damage to enemies when we deal melee damage
    /// </summary>
    [AddComponentMenu("Yaga/Buffs/Buff - Melee Damage Increase")]
    class MeleeDamageIncrease : BuffEffect
    {
        public float DamageBonus = 10;
        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResult = null)
        {
            if(eventId == BuffEvent.HasHitOther && hitResult != null && hitResult.IsMelee)
            {
                CombatRules.DealPureDamage(other, DamageBonus);
            }
            // hitResult is not forwarded, so the base handler sees its default of null.
            base.OnBuffEvent(eventId, buffTarget, other);
        }
    }
}

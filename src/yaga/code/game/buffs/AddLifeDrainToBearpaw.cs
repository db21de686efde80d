/*
 * Gives the buffed entity a heal buff each time it hits something while a named combat move is
 * active. OnApply caches CombatMoves and BuffHolder from the target. OnBuffEvent runs the base
 * handling first, then checks the hit.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;

namespace yaga.code.game.buffs
{
	internal class AddLifeDrainToBearpaw : BuffEffect
    {
		[Strings.YagaPropertyAttribute("yaga.code.game.Strings+CombatMoveNames.Values")]    public string      TargetCombatMove;
        public Buff HealBuff;

        private CombatMoves   cm;
        private BuffHolder    buffHolder;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);

            cm = buffTarget.GetComponent<CombatMoves>();
            buffHolder = buffTarget.GetComponent<BuffHolder>();
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            base.OnBuffEvent(eventId, buffTarget, other, hitResults);
            
            // Every condition must hold: a HasHitOther event, a CombatMoves component with an
            // active move, that move's name equal to TargetCombatMove, and a BuffHolder to receive
            // HealBuff. Each qualifying hit adds HealBuff once.
            if (eventId == BuffEvent.HasHitOther && cm && cm.ActiveCombatMove != null && cm.ActiveCombatMove.Settings.Name == TargetCombatMove && buffHolder)
            {
                buffHolder.AddBuff(HealBuff);
            }
        }
	}
}

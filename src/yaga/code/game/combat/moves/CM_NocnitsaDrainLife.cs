/*
 * Listens for AttackResult events on the source entity and adds HealBuff to its BuffHolder each
 * time the result is Hit; other events and results do nothing.
 */
namespace yaga.code.game.combat.moves
{
	using behaviours;
	using buffs;
	using combat.datatypes;
	using engine;
	using UnityEngine;

	public class CM_NocnitsaDrainLife : CombatMoveScript
	{
		public Buff HealBuff;
		
		private BuffHolder buffHolder;

		public override void OnSourceEntityEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSourceEntityEvent(eventId, eventArgs);

			if (eventId != (uint)CombatEvent.AttackResult)
			{
				return;
			}
			
			var attackResult = eventArgs as AttackResultEventArgs;
			if (attackResult.Result == enums.AttackResult.Hit)
			{
				this.buffHolder = this.sourceEntity.GetComponent<BuffHolder>();
				this.buffHolder.AddBuff(this.HealBuff);
			}
		}
	}
}

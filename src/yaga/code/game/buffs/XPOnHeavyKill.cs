/*
 * On each kill by the buff target, awards XP. It is either FixedIncrement or, with
 * UseFixedIncrement off, the victim's weight minus the killer's weight, times XPMultiplier.
 */
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.engine;

namespace yaga.code.game.buffs
{
	[AddComponentMenu("Yaga/Buffs/Buff - XP bonus when killing heavies")]
	class XPOnHeavyKill : BuffEffect
	{
		public bool UseFixedIncrement = true;
		public float FixedIncrement = 10;
		public float XPMultiplier = 1f;

		CharacterStats state;
		CharacterStats enemyState;

		public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
		{
			if (eventId == BuffEvent.HasKilledOther)
			{
				if (state == null)
				{
					state = buffTarget.GetComponent<CharacterStats>();
				}
				if (UseFixedIncrement)
				{
					state.AddXP(FixedIncrement);
				}
				else {
					enemyState = other.GetComponent<CharacterStats>();
					// Enemy weight 50, own weight 30 and multiplier 0.5 give 10 XP. An equal or
					// lighter victim gives none.
					var difference = enemyState[Stat.Weight] - state[Stat.Weight];
					if (difference > 0)
					{
						state.AddXP(difference * XPMultiplier);
					}
				}
			}
			base.OnBuffEvent(eventId, buffTarget, other);
		}
	}
}

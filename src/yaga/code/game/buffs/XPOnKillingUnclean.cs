/*
 * When the buff target kills an entity tagged unclean that has CharacterStats, awards extra XP at
 * the killer's position equal to the victim's XPValue times XPMultiplier.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.gameplay;

namespace yaga.code.game.buffs
{
	[AddComponentMenu("Yaga/Buffs/Buff - XP bonus when killing unclean")]
	class XPOnKillingUnclean : BuffEffect
	{
		public float XPMultiplier = 0.25f;

		public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
		{
			if (eventId == BuffEvent.HasKilledOther)
			{
				if (other != null && other.HasTag ("unclean"))
				{
					var otherState = other.GetComponent<CharacterStats> ();
					if (otherState) {
						// An XPValue of 40 at the default multiplier of 0.25 awards 10 XP.
						GameActions.AwardXP (buffTarget.transform.position, (float)otherState [Stat.XPValue] * XPMultiplier);
					}
				}
			}
			base.OnBuffEvent(eventId, buffTarget, other);
		}
	}
}

/*
 * Spawns the assigned prefab once at the target's position when the buff is applied. The event and
 * removal overrides only pass through to the base effect.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
	[AddComponentMenu ("Yaga/Buffs/Buff - Spawn Prefab On Consume")]
	class SpawnPrefab : BuffEffect
	{
		public GameObject prefab;

		override public void OnBuffEvent (BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
		{
			base.OnBuffEvent (eventId, buffTarget, other);
		}

		override public void OnApply (Entity buffTarget, float buffDuration)
		{
			// Unity's bool conversion is false for an unassigned or destroyed object, so a missing
			// prefab just skips the spawn.
			if (prefab) {
				prefab.Spawn (buffTarget.transform.position);
			}
			base.OnApply (buffTarget, buffDuration);
		}

		override public void OnRemoved (Entity buffTarget)
		{
			base.OnRemoved (buffTarget);
		}
	}
}

/*
 * Each time the buff holder is hit, rolls against Chance. On success it spawns ItemId at the
 * holder's position with the DropAnimation animation, then passes the event to the base effect.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.gameplay;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
	[AddComponentMenu ("Yaga/Buffs/Buff - Spawn Item On Hit")]
	class SpawnItemOnHit : BuffEffect
	{
		public string ItemId;
		public int Chance;
		public string DropAnimation = "drop";

		override public void OnBuffEvent (BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
		{
			if (eventId == BuffEvent.WasHit && MathHelpers.Chance100 (Chance)) {
				Globals.Instance.GameActions.SpawnItem (ItemId, buffTarget.transform.position, DropAnimation);
			}

			base.OnBuffEvent (eventId, buffTarget, other);
		}
	}
}

/*
 * Each tick adds the target's elapsed game time, and once DropIntervalInSec has built up it spawns
 * one item picked at random from ItemIds at the target's position. NoOfItems caps how many are
 * spawned, and reaching the cap removes the buff from the target. A NoOfItems of zero means no
 * cap.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
	[AddComponentMenu ("Yaga/Buffs/Buff - Spawn Prefabs Periodically")]
	class SpawnItemPeriodically : BuffEffect
	{
		public float DropIntervalInSec = 2;
		public int NoOfItems;
		public List<string> ItemIds;

		float timelapse;
		int spawnedItemsCount;


		override public void OnBuffEvent (BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
		{
			switch (eventId) {
			case BuffEvent.Ticked:
				if (spawnedItemsCount < NoOfItems || NoOfItems == 0) {
					timelapse += YagaTime.GetElapsedGameTime (buffTarget);
					if (timelapse >= DropIntervalInSec) {
						// The timer is reset rather than reduced, so overshoot is dropped. With
						// interval 2 and 0.5 s ticks landing at 2.3, the next drop comes 2 s after
						// that tick.
						timelapse = 0;
						var dir = Random.insideUnitCircle.normalized;
						// The int overload of Random.Range excludes its upper bound, so the index
						// runs from 0 to Count - 1.
						int randomItemId = Random.Range (0, ItemIds.Count);
						var id = ItemIds [randomItemId];
						Globals.Instance.GameActions.SpawnItem (id, buffTarget.transform.position, Vector2.zero, "fall_from_sky");
						spawnedItemsCount++;
					}
					if (NoOfItems != 0 && spawnedItemsCount == NoOfItems) {
						var buff = GetComponent<Buff> ();
						Globals.Instance.GameActions.RemoveBuff (buffTarget, buff.Id);
					}
				}
				break;
			}

			base.OnBuffEvent (eventId, buffTarget, other);
		}

	}
}

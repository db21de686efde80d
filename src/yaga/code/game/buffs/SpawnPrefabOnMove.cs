/*
 * Each time the buff target moves, spawns the prefab at its position if it is more than
 * minDistance from the previous spawn point. This leaves a trail spaced at least that far apart.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
	[AddComponentMenu ("Yaga/Buffs/Buff - Spawn Prefab On Move")]
	class SpawnPrefabOnMove : BuffEffect
	{
		public GameObject prefab;
		public float minDistance;
		/// <summary>
		/// It starts at the origin, so the first spawn waits until the target is farther than
		/// minDistance from it.
		/// </summary>
		Vector3 lastSpawn;

		override public void OnBuffEvent (BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
		{
			switch (eventId) {
			
			case BuffEvent.Moved:
				if (YagaMath.IsometricDistanceHack (buffTarget.transform.position, lastSpawn) > minDistance) {
					lastSpawn = buffTarget.transform.position;
					prefab.Spawn (lastSpawn);
				}
				break;
			}

			base.OnBuffEvent (eventId, buffTarget, other);
		}
	}
}

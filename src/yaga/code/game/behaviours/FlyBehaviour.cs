/*
 * Flying critter that picks a Spine skin from the current map's environment tag and keeps its
 * collider off for half a second after Initialize. When it dies, it spawns spawnedFlyCount copies
 * of spawnedFlyPrefab scattered around itself under the same parent.
 */
using System.Collections;
using Spine.Unity;
using yaga.code.engine;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.behaviours
{
    class FlyBehaviour : YagaBehaviour
    {
		public GameObject spawnedFlyPrefab;
		public int spawnedFlyCount;
		public void Start() 
		{
			// Without a current game there is no map data, so the default skin stays.
			if (YagaGame.CurrentGame != null)
			{
				var skeletonAnimation = GetComponent<SkeletonAnimation>();
				// Tags are tested in order and the first match wins, so a map tagged both "forest"
				// and "swamp" gets "beetle".
				if (YagaGame.CurrentGame.MapTransition.CurrentMapData.EnvironmentTag.HasTag("farms"))
				{
					skeletonAnimation.skeleton.SetSkin("bumblebee");
				}
				else if (YagaGame.CurrentGame.MapTransition.CurrentMapData.EnvironmentTag.HasTag("forest")) 
				{
					skeletonAnimation.skeleton.SetSkin("beetle");
				}
				else if (YagaGame.CurrentGame.MapTransition.CurrentMapData.EnvironmentTag.HasTag("swamp"))
				{
					skeletonAnimation.skeleton.SetSkin("firefly");
				}
				else if (YagaGame.CurrentGame.MapTransition.CurrentMapData.EnvironmentTag.HasTag("creepy_forest"))
				{
					skeletonAnimation.skeleton.SetSkin("moth");
				}
			}

		}
        public override void Initialize()
		{
			var colliderSelf = GetComponent<Collider2D>();
			colliderSelf.enabled = false;
			// The collider comes back after 0.5 seconds, so nothing can touch the fly right after
			// it is initialized.
			StartCoroutine(ActivateCollidersLater(colliderSelf , 0.5f));
		}

		IEnumerator ActivateCollidersLater(Collider2D flyCollider,float time )
		{
			yield return new WaitForSeconds(time);
			flyCollider.enabled = true;
		} 


		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);

			// Spawning needs both a death event and a prefab; a count of zero or less spawns
			// nothing.
			if(eventId == Entity.EventDeath && spawnedFlyPrefab != null)
			{
				for(int i = 0; i < spawnedFlyCount; ++i)
				{
					SpawnFly();
				}
			}
		}

		void SpawnFly()
		{
			// Spawn in a circle around the original
			Vector3 randomOffset = Random.insideUnitCircle * 1.0f;
			// insideUnitCircle gives a Vector2 with length up to 1, which becomes a Vector3 with z
			// 0, so each copy lands within one unit of this fly.
			GameObject spawnedFly = spawnedFlyPrefab.Spawn(transform.position + randomOffset);
			// Copies share this fly's parent rather than becoming its children.
			spawnedFly.transform.SetParent(transform.parent);
		}
    }
}

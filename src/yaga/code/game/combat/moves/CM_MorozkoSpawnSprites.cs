/*
 * Spawns a group of frost sprite minions at random open spots in the room around the source
 * entity, once the configured animation event fires. SpawnRoutine picks FrostSpriteCount positions
 * through GetFrostSpriteSpawnLocation, which uses GetCurrentRoom for the room bounds. It shows a
 * puff effect at every position, waits 0.3 s, then spawns a sprite at each of the same positions.
 * Each sprite is parented next to the source entity, registered with its MorozkoBehaviour as a
 * minion, and stripped of XP and loot rewards.
 */
namespace yaga.code.game.combat.moves
{
	using System.Collections;
	using System.Collections.Generic;
	using behaviours;
	using behaviours.status_effects;
	using buffs;
	using combat.datatypes;
	using components;
	using engine;
	using game.map_generation;
	using engine.utils;
	using game.utils;
	using scriptableobjects;
	using scriptableobjects.datatypes;
	using UnityEngine;
	using utils;
	using YagaBehaviours;

	public class CM_MorozkoSpawnSprites : CombatMoveScript
	{
		[Strings.YagaProperty("yaga.code.game.Strings+AnimationEvents.Values")]
		public string AnimationEvent;
		public GameObject VFXPuff;
		public GameObject FrostSprite;
		public int FrostSpriteCount = 5;
		public LayerMask CollisionLayer;

		/// <summary>
		/// Reused between runs and cleared at the start of each one, so the sprite loop's index i
		/// lines up with the puff it follows.
		/// </summary>
		private List<Vector2> frostSpriteSpawnLocations;
		
		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			if (eventName == this.AnimationEvent)
			{
				// Started by name, so the coroutine method must keep the exact name "SpawnRoutine"
				// or nothing starts.
				StartCoroutine("SpawnRoutine");
			}
		}

		private IEnumerator SpawnRoutine()
		{
			if (this.frostSpriteSpawnLocations == null)
			{
				this.frostSpriteSpawnLocations = new List<Vector2>();
			}

			this.frostSpriteSpawnLocations.Clear();

			for (int i = 0; i < this.FrostSpriteCount; i++)
			{
				this.frostSpriteSpawnLocations.Add(this.GetFrostSpriteSpawnLocation());
			}

			foreach (Vector2 spriteSpawnPos in this.frostSpriteSpawnLocations)
			{
				GameObject puff = this.VFXPuff.Spawn();
				puff.transform.position = spriteSpawnPos;
			}

			// The puffs appear first as a warning, and the sprites follow 0.3 s later at the same
			// spots.
			yield return new WaitForSeconds(0.3f);

			if (this.FrostSprite != null)
			{
				for (int i = 0; i < this.FrostSpriteCount; i++)
				{
					GameObject frostSprite = this.FrostSprite.Spawn();
					frostSprite.transform.position = this.frostSpriteSpawnLocations[i];
					// The sprite takes the caster's parent, so it sits in the same room container
					// as the caster.
					frostSprite.transform.SetParent(this.sourceEntity.transform.parent);

					this.sourceEntity.GetComponent<MorozkoBehaviour>().AddMinion(frostSprite);
					
					EntityDeath entityDeath = frostSprite.GetComponent<EntityDeath>();
					if (entityDeath)
					{
						// Summoned sprites give no XP and drop no loot when they die.
						entityDeath.AwardXP = false;
						entityDeath.DropLoot = null;
					}
				}
			}
		}
		
		/// <summary>
		/// Tries up to 10 random points in the room rectangle centred on the room's transform and
		/// returns the first one with no collider on CollisionLayer within radius 1; if all 10
		/// fail, it falls back to the caster's own position. Example: a room Size of (10, 6) gives
		/// offsets x in [-5, 5] and y in [-3, 3].
		/// </summary>
		private Vector2 GetFrostSpriteSpawnLocation()
		{
			int tryCount = 0;
			while (tryCount < 10)
			{
				tryCount++;
				YagaRoom currentRoom = this.GetCurrentRoom();
				float spawnOffsetX = Random.Range(-(currentRoom.Size.x / 2), (currentRoom.Size.x / 2));
				float spawnOffsetY = Random.Range(-(currentRoom.Size.y / 2), (currentRoom.Size.y / 2));
				Vector2 spawnPos = GetCurrentRoom().transform.position + new Vector3(spawnOffsetX, spawnOffsetY);

				Collider2D[] hitObjects = Physics2D.OverlapCircleAll(spawnPos, 1, this.CollisionLayer);
				if (hitObjects.Length == 0)
				{
					return spawnPos;
				}
			}
			
			return this.sourceEntity.transform.position;
		}

		/// <summary>
		/// Starts from the entity's parent rather than the entity itself and climbs the hierarchy
		/// to the first YagaRoom; returns null if no ancestor has one.
		/// </summary>
		private YagaRoom GetCurrentRoom()
		{
			var currentEntityParent = this.sourceEntity.transform.parent;
			while (currentEntityParent != null)
			{
				YagaRoom room = currentEntityParent.GetComponent<YagaRoom>();
				
				if (room)
				{
					return room;
				}
				
				currentEntityParent = currentEntityParent.parent;
			}

			return null;
		}
	}
}

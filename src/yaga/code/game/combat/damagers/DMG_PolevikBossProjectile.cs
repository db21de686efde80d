/*
 * A boss projectile with its own update in place of the base one: it moves at speedVector, scales
 * its body, shadow and collider by ProjectileScaleCurve according to the share of the distance
 * travelled, and splashes when its lifetime runs out. On the splash it may spawn one minion, only
 * when the source has a PolevikBehaviour below MaxMinionCount and no collider of
 * CollisionLayerForSpawnPosition lies at the landing point. The minion is parented like the boss,
 * registered with it, and grants no XP or loot.
 */
using yaga.code.engine;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.components;
using yaga.code.game.components.attackdata;
using yaga.code.game.utils;
using Transform = UnityEngine.Transform;

namespace yaga.code.game.combat.damagers
{
	public class DMG_PolevikBossProjectile : DMG_BallisticProjectile
	{
		public GameObject PolevikMinion;
		public LayerMask CollisionLayerForSpawnPosition;

		private bool minionSpawned;
		
		public override void OnUpdate()
		{
			// Once splashing, the projectile is halted and finishing is requested every frame; it
			// is destroyed only when there is no splash.
			if (isAnimatingSplash)
			{
				SetProjectileSpeed(Vector2.zero);
				OnFinished(!HasSplash);
				return;
			}

			CheckCollisions();
			AdjustProjectileSize();

			elapsedTime += YagaTime.GetElapsedGameTime(AttackData.SourceEntity);
			SetProjectileSpeed(speedVector);

			if (elapsedTime >= lifetime)
			{
				TriggerSplash();
				return;
			}

			AdjustShadowSize();

			var currentPos = ProjectileBody.transform.localPosition;
			float distanceSoFar = (ProjectileShadow.transform.position - initialPosition).magnitude;

			// Example: 3 units travelled out of an initial 6 gives 0.5; the clamp holds the curve
			// input within 0 to 1 past the target.
			float vel = Mathf.Clamp(distanceSoFar / initialDistanceToTarget, 0.0f, 1.0f);
			float scale = ProjectileScaleCurve.Evaluate(vel);

			// Only the body is mirrored by the facing's x sign; the shadow always keeps a positive
			// scale.
			var dir = movementData.Facing.x < 0 ? -1 : 1;
			ProjectileBody.transform.localScale = new Vector2(scale * dir, scale);
			ProjectileShadow.transform.localScale = new Vector2(scale, scale);
			ColliderRadiusScale = scale;
		}

		protected override void TriggerSplash()
		{
			base.TriggerSplash();
			
			// Checked after the base splash, so a repeated splash still runs the base logic but
			// never adds a second minion.
			if (minionSpawned)
			{
				return;
			}
			
			PolevikBehaviour polevikBehaviour =  GetComponent<AttackData>().SourceEntity.GetComponent<PolevikBehaviour>();
			if( polevikBehaviour && polevikBehaviour.GetMinionsCount() < polevikBehaviour.MaxMinionCount && IsValidSpawnLocation())
			{
				Transform parent = GetComponent<AttackData>().SourceEntity.transform.parent;
				GameObject spawnedMinion = PolevikMinion.Spawn(transform.position);
				spawnedMinion.transform.parent = parent;
				polevikBehaviour.AddMinion(spawnedMinion);

				minionSpawned = true;
				
				var entityDeath = spawnedMinion.GetComponent<EntityDeath>();
				if (entityDeath)
				{
					//Dont award for the player
					entityDeath.AwardXP = false;
					
					// Dont Drop loot
					entityDeath.DropLoot = null;
				}
			}
		}

		private bool IsValidSpawnLocation()
		{
			// A 0.1 radius probe at the landing point; any overlap on the spawn mask blocks the
			// spawn.
			int collisions = Physics2D.OverlapCircleNonAlloc(transform.position, 0.1f, hits, CollisionLayerForSpawnPosition);
			if (collisions == 0)
			{
				return true;
			}

			return false;
		}
	}
}

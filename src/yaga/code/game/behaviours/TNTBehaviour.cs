/*
 * A breakable barrel that explodes once. While its character state shows a focused pushback it
 * slides, and any collider on the target mask other than its own within CollisionRadius sets it
 * off, as does a normal hit. Exploding spawns a circular damager at its position, configured from
 * its own Damager component, and then destroys the obstacle. When sliding stops it posts both its
 * starting bounds and its current bounds, so pathfinding frees the old area and blocks the new
 * one.
 */
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.behaviours
{
	internal class TNTBehaviour : ObstacleBreakable
	{
		public LayerMask TargetMask; 
		
		public float CollisionRadius = 0.5f;
		
		public GameObject ExplosionVFX;

		private CharacterState charState;
		private bool isSliding;
		private Bounds startingPositionBounds;
		private Collider2D[] hits;
		private bool triggerdDamager;		
		
		public override void GetReferences()
		{
			base.GetReferences();
			
			charState = GetComponent<CharacterState>();
			// The buffer holds up to 10 colliders; overlaps beyond that are not reported.
			hits = new Collider2D[10];
			
			AddVFXAndPreload(ExplosionVFX);
		}
		
		public override void OnUpdate()
		{
			base.OnUpdate();
			
			if (charState == null)
				return;
			
			// Sliding begins and ends on the edges of the pushback state, so StartMoving and
			// StopMoving each run once per push.
			if(!isSliding && charState.HasActiveState(LifecycleState.FocusedPushback))
			{
				StartMoving();
			}
			else if (isSliding && !charState.HasActiveState(LifecycleState.FocusedPushback))
			{
				StopMoving();
			}

			if (isSliding)
			{
				CheckCollision();
			}
		}

		protected virtual void StartMoving()
		{
			isSliding = true;
			// A copy of the bounds at the start of the slide, kept for UpdatePathfindingGrid.
			startingPositionBounds = new Bounds(ObstacleCollider.bounds.center, ObstacleCollider.bounds.size);
		}

		protected virtual void StopMoving()
		{
			isSliding = false;
			
			UpdatePathfindingGrid();
		}

		void CheckCollision()
		{
			int hitCount = Physics2D.OverlapCircleNonAlloc(transform.position, CollisionRadius, hits, TargetMask.value);
			//check if there's any obstacle found
			if (hitCount == 0)
				return;
			
			//loop through the objects found and find one that is not this
			for (int i = 0; i < hitCount; i++)
			{
				Collider2D hit = hits[i];
				if (hit == null)
					continue;
				
				//we just want to make sure that this is not itself
				if(hit.transform != transform)
				{
					OnHit(null);
					return;
				}
			}
		}

		protected override void OnHit(HitResultsEventArgs args)
		{
			// Ensures the damager is spawned only once, whether the explosion came from a
			// collision or from a hit.
			if (triggerdDamager)
				return;

			triggerdDamager = true;
			DamagerID DamagerPrefab = Globals.Content.Damagers.GetById("Circular");

			DamagerID spawnedDamager = DamagerPrefab.Spawn(transform.position);

			DamagerAttackScript damagerAttackComponent = spawnedDamager.GetComponent<DamagerAttackScript>();
            Damager behaviour = this.GetComponent<Damager>();

            AttackValues attackValues = CombatRules.ComputeAttackValues(entity, behaviour, null);

            // apply damagers attributes over our attributes
            damagerAttackComponent.SetProperties(behaviour.DamagerData, attackValues, new CombatMoveInstanceData(), 1f);
            damagerAttackComponent.Configure(entity, new CombatMoveData(), Vector2.zero, TargetMask, null);
			
			DestroyObstacle();
		}
		
		private void UpdatePathfindingGrid()
		{
			Globals.Instance.Events
				.PostPersistentEvent(yaga.code.engine.events_enum.Events.ENTITY_OBSTACLE_SIZE_UPDATE, new ObstacleColliderBoundsEventArgs
				{
					ColliderBounds = startingPositionBounds
				});
			
			Globals.Instance.Events
				.PostPersistentEvent(yaga.code.engine.events_enum.Events.ENTITY_OBSTACLE_SIZE_UPDATE, new ObstacleColliderBoundsEventArgs
				{
					ColliderBounds = ObstacleCollider.bounds
				});
		}
	}
}

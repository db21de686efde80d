/*
 * Runs the regular Polevik dash. It follows the same flow as the boss dash, but with fixed
 * animation names: "headbutt_start" leads into "headbutt_loop", a wall hit uses "headbutt_end",
 * and other endings use "stagger". Each end starts the shared "Staggered" move. Players, enemies
 * and hitable environment take DashDamage once per dash; a new EnvironmentBox costs SelfDamage,
 * and timing out or touching any other unrecorded entity ends the dash with no damage. The ignored
 * list is set only when the loop starts and is not cleared when the dash ends.
 */
namespace yaga.code.game.combat.moves
{
	using System.Collections.Generic;
	using behaviours;
	using behaviours.status_effects;
	using combat.datatypes;
	using engine;
	using game.utils;
	using UnityEngine;
	using YagaBehaviours;

	public class CM_PolevikDash : CombatMoveScript
	{
		public float DashDuration = 5; // seconds

		public LayerMask CollisionLayers;
		public float EnvironemntCollisionRadius = 0.3f;

		public float DashDamage = 50;
		public float SelfDamage = 20;

		public float StaggerPushbackDistance = 1;

		/// <summary>
		/// Reused buffer of 10 slots; overlaps beyond 10 in a frame are not reported.
		/// </summary>
		private Collider2D[] hits;
		private List<Entity> hitEntities;
		/// <summary>
		/// Colliders already touching the Polevik when the loop starts; they never end this dash.
		/// </summary>
		private List<Entity> ignoredEntities;
		private bool checkCollisions;

		private float timelapse;
		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

			if (animationName == "headbutt_start" && eventName == "Complete")
			{
				this.ChangeEntityAnimation("headbutt_loop", true);
				// From here on OnUpdate runs CheckCollisions each frame, until GotHit turns it
				// off.
				this.checkCollisions = true;

				this.hitEntities = new List<Entity>();
				this.ignoredEntities = new List<Entity>();
				
				
				if (this.hits == null)
				{
					this.hits = new Collider2D[10];
				}
				
				int noOfHits = Physics2D.OverlapCircleNonAlloc(sourceEntity.transform.position, EnvironemntCollisionRadius, hits, CollisionLayers);
				if (noOfHits > 0)
				{
					for (int i = 0; i < noOfHits; i++)
					{
						Collider2D hit = hits[i];
						
						if (hit == null || hit.gameObject == null)
							continue;
					
						switch (LayerMask.LayerToName(hit.gameObject.layer))
						{
							case "EnvironmentBox":
							case "Default":
								Entity hitEntity = hit.GetComponent<Entity>();
								this.ignoredEntities.Add(hitEntity);
								continue;
						}
					}
				}
			}
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			// Each dash spawns a new move instance, so timelapse counts from the move's start.
			this.timelapse += YagaTime.GetElapsedGameTime(this.sourceEntity);

			if (checkCollisions)
			{
				CheckCollisions();
			}

			if (this.timelapse >= this.DashDuration && checkCollisions)
			{
				this.checkCollisions = false;
				// A timeout deals zero damage and ends in the plain "stagger" animation.
				this.GotHit(0, "stagger");
			}
		}

		private void GotHit(float damage, string hitAnimation)
		{
			// Clearing the flag also stops the loop in CheckCollisions partway through the current
			// frame.
			this.checkCollisions = false;
			CombatRules.DealPureDamage(this.sourceEntity, damage, Vector2.zero, Vector2.zero, false);

			CharacterState characterState = this.sourceEntity.GetComponent<CharacterState>();
			// If the self damage killed the Polevik, no stagger is started.
			if (!characterState.HasActiveState(LifecycleState.Dead))
			{
				CombatMoves combatMoves = this.sourceEntity.GetComponent<CombatMoves>();
				combatMoves.ExecuteCombatMove("Staggered", hitAnimation, 1 << LayerMask.NameToLayer("Player"));
			}
		}

		private void CheckCollisions()
		{
			YagaDebug.DrawCircle(sourceEntity.transform.position, this.EnvironemntCollisionRadius, Color.red);

			if (this.hits == null)
			{
				this.hits = new Collider2D[10];
			}
			
			int noOfHits = Physics2D.OverlapCircleNonAlloc(sourceEntity.transform.position, EnvironemntCollisionRadius, hits, CollisionLayers);
			if (noOfHits > 0)
			{
				// The checkCollisions condition ends the loop once GotHit runs, which is why the
				// branches below can use continue instead of return.
				for (int i = 0; i < noOfHits && this.checkCollisions; i++)
				{
					Collider2D hit = hits[i];
						
					if (hit == null || hit.gameObject == null)
						continue;

					Entity hitEntity = hit.GetComponent<Entity>();
					if (hitEntity == null)
					{
						continue;
					}

					switch (LayerMask.LayerToName(hit.gameObject.layer))
					{
						case "Player":
						case "Hitable_Environment":
						case "Enemy":
							if (hitEntity == this.sourceEntity)
							{
								continue;
							}
							// hitEntities is recreated at each dash start, so each target is
							// damaged once per dash.
							if (!this.hitEntities.Contains(hitEntity))
							{
								CombatRules.DealPureDamage(sourceEntity, hitEntity, DashDamage);
								this.hitEntities.Add(hitEntity);
							}
							continue;
						case "EnvironmentBox":
							if (this.ignoredEntities.Contains(hitEntity))
							{
								continue;
							}
							// After this call the flag is false, so the continue leaves the loop.
							GotHit(SelfDamage, "headbutt_end");
							
							continue;
					}

					// Reached only for layers the switch does not name; an unrecorded entity on
					// such a layer ends the dash without damage.
					if (this.ignoredEntities.Contains(hitEntity))
					{
						continue;
					}

					this.GotHit(0, "stagger");
				}
			}
		}
	}
}

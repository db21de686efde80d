/*
 * Runs the boss dash. When StartAnimation completes, it loops LoopAnimation and records
 * EnvironmentBox and Default colliders already touching the boss, so these do not end the dash at
 * once. Every update then checks an overlap circle: players, enemies and hitable environment each
 * take DashDamage once per dash. A new EnvironmentBox costs SelfDamage and ends the dash with
 * HitEnvironmentAnimation, while any other unrecorded entity, or running out of time, ends it with
 * EndAnimation. Each end goes through GotHit, which applies the self damage and, if the boss
 * survives, starts "Polevik Boss Stagger".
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

	/// <summary>
	/// The boss version of the <see cref="CM_PolevikDash"/> combat move.
	/// </summary>
	public class CM_PolevikBossDash : CombatMoveScript
	{
		public string StartAnimation;
		public string LoopAnimation;
		public string EndAnimation;
		public string HitEnvironmentAnimation;
		public float DashDuration = 5; // seconds

		public LayerMask CollisionLayers;
		public float EnvironemntCollisionRadius = 0.3f;

		public float DashDamage = 50;
		public float SelfDamage = 20;

		public float StaggerPushbackDistance = 1;

		/// <summary>
		/// Reused buffer of 10 slots; OverlapCircleNonAlloc fills at most that many, so any further
		/// overlaps in a frame go unseen.
		/// </summary>
		private Collider2D[] hits;
		private List<Entity> hitEntities;
		/// <summary>
		/// Colliders touching the boss when the loop starts, so starting against a wall does not
		/// end the dash on its first frame.
		/// </summary>
		private List<Entity> ignoredEntities;
		private bool checkCollisions;

		private float timelapse;
		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

			if (animationName == this.StartAnimation && eventName == "Complete")
			{
				this.ChangeEntityAnimation(this.LoopAnimation, true);
				// Collision checks begin only here, while the timer below has been running since
				// the first update.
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
					// Only the entries filled by this query are visited.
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
				// A timeout deals zero damage and uses the stagger move as the dash's exit.
				this.GotHit(0, EndAnimation);
			}
		}

		private void GotHit(float damage, string hitAnimation)
		{
			// Dash state is cleared before the stagger.
			this.ignoredEntities.Clear();
			this.checkCollisions = false;
			CombatRules.DealPureDamage(this.sourceEntity, damage, Vector2.zero, Vector2.zero, false);

			CharacterState characterState = this.sourceEntity.GetComponent<CharacterState>();
			// If the self damage killed the boss, no stagger is started.
			if (!characterState.HasActiveState(LifecycleState.Dead))
			{
				CombatMoves combatMoves = this.sourceEntity.GetComponent<CombatMoves>();
				// Passes a mask containing only the Player layer bit.
				combatMoves.ExecuteCombatMove("Polevik Boss Stagger", hitAnimation, 1 << LayerMask.NameToLayer("Player"));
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
				for (int i = 0; i < noOfHits; i++)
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
							// The boss's own collider may fall on one of these layers, so it is
							// skipped.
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
							GotHit(SelfDamage, HitEnvironmentAnimation);
							// Returning stops the rest of this frame's overlaps from being handled
							// after the dash has ended.
							return;
					}

					// Reached only for layers the switch does not name; an unrecorded entity on
					// such a layer ends the dash without damage.
					if (this.ignoredEntities.Contains(hitEntity))
					{
						continue;
					}

					this.GotHit(0, EndAnimation);
					return;
				}
			}
		}
	}
}

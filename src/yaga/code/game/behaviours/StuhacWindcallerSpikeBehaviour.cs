/*
 * Drives a spike's lifetime from its animation events. At the appear animation's Peak it spawns a
 * circular damager at its position and turns its collider on as an obstacle, at Complete it
 * switches to the idle animation, and at the start of the death animation it turns the collider
 * off again. Each obstacle change posts the collider's bounds as a persistent obstacle-size event
 * so pathfinding can re-evaluate that area.
 */
using yaga.code.engine;
using yaga.code.engine.events_enum;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;
using UnityEngine;
using yaga.code.engine.datatypes;

namespace yaga.code.game.behaviours
{
	public class StuhacWindcallerSpikeBehaviour : YagaBehaviour
	{
		public string AppearAnim = "appear";
		public string IdleAnim = "idle";
		public string DeathAnim = "death";
		
		public LayerMask TargetLayer;
		
		
		Collider2D obstacleCollider;

		public override void GetReferences()
		{
			base.GetReferences();

			obstacleCollider = GetComponent<Collider2D>();
		}

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);

			if(eventId == Events.ENTITY_ANIMATION_EVENT)
			{
				AnimationEventArgs AnimArgs = eventArgs as AnimationEventArgs;

				// Animation names are matched against the public fields, so those fields must
				// equal the clip names used; the event names are fixed strings.
				if(AnimArgs.AnimationName == AppearAnim)
				{
					if(AnimArgs.AnimationEvent == "Peak")
					{
						SpawnDamager();
						AddAsObstacle();
					}
					else if(AnimArgs.AnimationEvent == "Complete")
					{
						YagaEventsHelper.ChangeAnimation(entity, IdleAnim);
					}
				}

				if(AnimArgs.AnimationName == DeathAnim)
				{
					if(AnimArgs.AnimationEvent == "Start")
					{
						RemoveAsObstacle();
					}
				}
			}
		}

		void SpawnDamager()
		{
			DamagerID DamagerPrefab = Globals.Content.Damagers.GetById("Circular");

			DamagerID spawnedDamager = DamagerPrefab.Spawn(transform);
			spawnedDamager.transform.position = transform.position;

			DamagerAttackScript damagerAttackComponent = spawnedDamager.GetComponent<DamagerAttackScript>();
			Damager behaviour = this.GetComponent<Damager>();

			// Attack values come from this entity and its own Damager component, so the spike
			// needs a Damager. The spawned damager then takes the spike's DamagerData and is aimed
			// at TargetLayer with a zero direction.
			AttackValues attackValues = CombatRules.ComputeAttackValues(entity, behaviour, null);

			// apply damagers attributes over our attributes
			damagerAttackComponent.SetProperties(behaviour.DamagerData, attackValues, new CombatMoveInstanceData(), 1f);
			damagerAttackComponent.Configure(entity, new CombatMoveData(), Vector2.zero, TargetLayer, null);
		}

		void AddAsObstacle()
		{
			obstacleCollider.enabled = true;
			UpdatePathfinding();
		}

		/// <summary>
		/// Disables the collider and posts its last bounds, so the grid re-evaluates that area as free.
		/// </summary>
		void RemoveAsObstacle()
		{
			// Read before disabling, so the posted area is the one the collider covered while it
			// was enabled.
			Bounds lastBounds = obstacleCollider.bounds;
			obstacleCollider.enabled = false;
			Globals.Instance.Events.PostPersistentEvent(yaga.code.engine.events_enum.Events.ENTITY_OBSTACLE_SIZE_UPDATE, new ObstacleColliderBoundsEventArgs { ColliderBounds = lastBounds });
		}

		void UpdatePathfinding()
		{
			Globals.Instance.Events.PostPersistentEvent(yaga.code.engine.events_enum.Events.ENTITY_OBSTACLE_SIZE_UPDATE, new ObstacleColliderBoundsEventArgs { ColliderBounds = obstacleCollider.bounds });
		}
	}
}

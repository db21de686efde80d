/*
 * A lobbed projectile that ignores direct hits and acts only when it lands: once its body's local
 * height drops below zero it splashes a single time, plays its death animation and gives
 * BuffToBeApplied to the closest enemy within Radius on CollisionLayer. Its range is the distance
 * to the move target, never below 2.
 */
using yaga.code.engine;
using UnityEngine;
using yaga.code.game.buffs;
using yaga.code.game.utils;

namespace yaga.code.game.combat.damagers
{
	public class DMG_NighingaleSatchel : DMG_BallisticProjectile
	{
		public Buff BuffToBeApplied;
		public float Radius = 0.5f;
		public LayerMask CollisionLayer;
		
		private bool isDuringSplash;
		
		/// <summary>
		/// Left empty so contact during flight triggers neither damage nor the base hit handling.
		/// </summary>
		protected override void OnHit(Entity other, Vector2 direction)
		{
		}

		public override void OnUpdate()
		{
			base.OnUpdate();
			
			// A body below zero local height means the arc has come back down past the ground
			// line.
			if (ProjectileBody.transform.localPosition.y < 0)
			{
				TriggerSplash();
			}
		}

		protected override float GetProjectileMaxDistance()
		{
			float distance = 0;
			if (AttackData.MoveTarget != null)
			{
				distance = Vector2.Distance(transform.position, AttackData.MoveTarget.position);
			}

			// Example: a target 1.2 units away gives a range of 2; one 5 units away gives 5; with
			// no target, 2.
			return Mathf.Max(2, distance);
		}

		protected override Vector3 GetColliderCenter()
		{
			// Places the collider halfway up the body's current height, so it follows the arc.
			return transform.position + new Vector3(0, ProjectileBody.transform.localPosition.y / 2, 0);
		}

		protected override bool IsInAir()
		{
			// Counts as airborne only while the body is more than 1 unit above the ground line.
			return ProjectileBody.transform.localPosition.y > 1;
		}

		protected override void TriggerSplash()
		{
			// The landing test stays true on later frames, so this flag keeps the animation and
			// buff to one run.
			if (isDuringSplash)
			{
				return;
			}
			
			isDuringSplash = true;
			
			entity.PostSelfEvent((uint)CoreEventType.AnimationChangingEvent, new AnimationChangingEventArgs()
			{
				AnimationName = "death",
				Loop = false
			});
			
			TryApplyBuff();
		}

		private void TryApplyBuff()
		{
			var collision = YagaPhysics.GetClosestEnemy(transform.position, Radius, CollisionLayer.value);
			
			if (collision && BuffToBeApplied)
			{
				var attackedTarget = collision.GetComponent<BuffHolder>();
				attackedTarget.AddBuff(BuffToBeApplied, null, 0);
			}
		}
	}
}

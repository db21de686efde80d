/*
 * A ballistic projectile that, while a move target is set, re-aims at it every frame and travels
 * at the constant BallisticProjectileSpeed, turning its body and shadow to face the target. It
 * does not call the base OnUpdate, so besides steering, each frame only checks collisions. On a
 * hit it disables its collider and requests the non-looping death animation.
 */
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using UnityEngine;

namespace yaga.code.game.combat.damagers
{
	internal class DMG_GuidedProjectile : DMG_BallisticProjectile
	{
		float defaultSpeed = 0;
		public override void SetProperties(DamagerData data, AttackValues damageValues, CombatMoveInstanceData instanceData, float nrDamagersOnHit)
		{
			base.SetProperties(data, damageValues, instanceData, nrDamagersOnHit);
			// Read after the base setup; this speed stays fixed for the whole flight.
			defaultSpeed = data.BallisticProjectileSpeed;
		}

		public override void OnUpdate()
		{
			// Rotate and go to the move target
			if (AttackData.MoveTarget)
			{
				AttackData.Direction = (AttackData.MoveTarget.transform.position - this.transform.position).normalized;
				Vector2 projectileSpeed = AttackData.Direction * defaultSpeed;
				SetProjectileSpeed(projectileSpeed);
				float rotationAngle					= Mathf.Atan2(AttackData.Direction.y, AttackData.Direction.x)  * Mathf.Rad2Deg;
				this.ProjectileBody.transform.rotation	= Quaternion.Euler(0.0f, 0.0f, rotationAngle);
				this.ProjectileShadow.transform.rotation= Quaternion.Euler(0.0f, 0.0f, rotationAngle);
			}

			CheckCollisions();
		}

		protected override void OnHit(Entity other, Vector2 direction)
		{
			base.OnHit(other, direction);
			
			if (projectileCollider != null)
			{
				// Turned off so the projectile cannot register further hits while its death
				// animation plays.
				projectileCollider.enabled = false;
			}

			entity.PostSelfEvent((uint) CoreEventType.AnimationChangingEvent, new AnimationChangingEventArgs()
			{
				AnimationName = "death",
				Loop = false
			});
		}
	}
}

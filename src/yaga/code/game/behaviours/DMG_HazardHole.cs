/*
 * Every update, this hazard looks for colliders of the attack's target mask inside a circle of
 * radius colliderRadius around itself and deals Damage to each valid hit. Targets in the Flying
 * state are skipped when Dodgeable is set. Damage values are rebuilt from Damage and
 * DamagerEffects through CombatRules for each hit, so changes to either field apply on the next
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.damagers;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
	public class DMG_HazardHole : DamagerAttackScript
	{
		public float	Damage;
		public bool		Dodgeable = true;
		public List<DamagerEffect>	DamagerEffects;
		
		/// <summary>
		/// Filled by OverlapCircleNonAlloc, so at most 10 colliders are handled per frame and any
		/// beyond that are not reported. It is allocated in GetReferences, which must run before
		/// the first OnUpdate.
		/// </summary>
		private Collider2D[]		hits;
		private float colliderRadius = 0.5f;
		
		public override void GetReferences()
		{
			base.GetReferences();
			hits = new Collider2D[10];
		}


		public override void OnUpdate()
		{
			base.OnUpdate();
			
			CheckCollisions();
		}

		private void CheckCollisions()
		{
			YagaDebug.DrawCircle(transform.position, colliderRadius, Color.green);
			// Only the first nrcollisions entries of hits are valid; entries after them may still
			// hold colliders from earlier frames.
			int nrcollisions = Physics2D.OverlapCircleNonAlloc(transform.position, colliderRadius, hits, AttackData.TargetMask);
			
			if (nrcollisions == 0)
			{
				return;
			}

			for (int i = 0; i < nrcollisions; i++)
			{
				var collider = hits[i];
				
				if (IsValidColliderHit(collider, out var other))
				{
					CharacterState targetState = other.GetComponent<CharacterState>();

					if (Dodgeable && targetState.HasActiveState(LifecycleState.Flying))
					{
						// A flying target is skipped; the targets after it in the buffer are still
						// checked this frame.
						continue;
					}
					
					GetPointOfContactAndDirection(other, out var contactPoint, out var direction, AttackData.TargetMask);

					AttackValues values = CombatRules.ComputeDamageValues(this.Damage, DamagerEffects);
					
					CombatRules.ResolveAttackDamage(
						entity, 
						other,
						values,
						contactPoint,
						direction,
						false,
						true,
						false);
				}
			}
		}
	}
}

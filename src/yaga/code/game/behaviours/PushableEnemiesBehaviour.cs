/*
 * Makes a pushed entity damage what it slides into. While the character has the FocusedPushback
 * state, a circular damager is attached as a child, and it is recycled when the state ends.
 * OnUpdate uses isSliding to detect the start and end of that state, so StartMoving and StopMoving
 * run once per push. The required Damager supplies the attack values and damager data.
 */
using UnityEngine;
using yaga.code.engine;
using UnityEngine.Tilemaps;
using yaga.code.game.utils;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat;

namespace yaga.code.game.behaviours
{
	[RequireComponent(typeof(Damager))]
	public class PushableEnemiesBehaviour : YagaBehaviour
	{
		public LayerMask TargetMask;
		DamagerID dmgGO;
		bool isSliding;
		CharacterState charState;
        Collider2D obstacleCollider;
		public override void GetReferences()
		{
			base.GetReferences();
            obstacleCollider = GetComponent<Collider2D>();
			charState = GetComponent<CharacterState>();
        }
		public override void OnUpdate()
		{
			if (!isSliding && charState.HasActiveState(LifecycleState.FocusedPushback))
			{
				StartMoving();
			}
			else if (isSliding && !charState.HasActiveState(LifecycleState.FocusedPushback))
			{
				StopMoving();
			}
		}
		protected virtual void StartMoving()
		{
			isSliding = true;
			SpawnDamager();
		}
		protected virtual void StopMoving()
		{
			isSliding = false;
            // Unity's bool conversion makes this false for a missing or destroyed damager, which
            // is then not recycled.
            if(dmgGO)
                dmgGO.Recycle();
            
        } 
		void SpawnDamager()
		{
			var damagerPrefab = Globals.Content.Damagers.GetById("Circular");

			// Spawned under this transform at zero offset, so the damage area follows the entity
			// while it slides.
			dmgGO = damagerPrefab.Spawn(transform, Vector2.zero);
			var dmgScript = dmgGO.GetComponent<DamagerAttackScript>();
			var dmgAtk = GetComponent<Damager>();
			var attackVals = CombatRules.ComputeAttackValues(entity, dmgAtk);
			dmgScript.SetProperties(dmgAtk.DamagerData, attackVals, new CombatMoveInstanceData());
			dmgScript.Configure(entity, new CombatMoveData(), Vector2.zero, TargetMask);
		}
	}
 }

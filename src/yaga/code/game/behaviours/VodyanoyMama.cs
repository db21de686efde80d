/*
 * Hops between puddles. Until puddles are found, it scans its children each update for ones named
 * with "mama_puddle" and detaches them into the scene. The first detected enemy then makes every
 * puddle play the spawn animation with puff and splash effects, teleports to a random puddle, and
 * runs the spawn combat move at the blackboard's target layer. MoveToNewPuddle can be called again
 * later to hop to a different puddle, and on death every puddle plays its death animation.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using yaga.code.engine;
using yaga.code.engine.events_enum;
using yaga.code.game.combat;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.behaviours
{
	internal class VodyanoyMama : YagaBehaviour
	{
		private CombatMoves combatMoves;

		[Strings.YagaProperty (typeof(Strings.CombatMoveNames))]
        public string SpawnCombatMove;

		public GameObject VFXPuddlePuff;

		public GameObject VFXPuddleSplash;
		
		private List<Transform> puddles;
		
		private int currentPuddle = 0;
		public int CurrentPuddle
		{
			get
			{
				return this.currentPuddle;
			}
		}

		private bool puddlesSpawned = false;

		public override void GetReferences()
		{
			base.GetReferences();

			this.puddles = new List<Transform>();
			this.combatMoves = GetComponent<CombatMoves>();
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			if (!this.puddlesSpawned)
			{
				this.TryToGetPuddles();
			}
		}

		private void TryToGetPuddles()
		{
			foreach (Transform child in this.transform)
			{
				if (child.name.Contains("mama_puddle"))
				{
					this.puddles.Add(child);
				}
			}

			// Children are collected first and detached afterwards, since reparenting while
			// enumerating this transform would change the child list mid-loop.
			if (this.puddles.Count > 0)
			{
				foreach (Transform puddle in this.puddles)
				{
					// The parent is this object, so each puddle keeps this object's scale as its
					// own local scale once it sits at the root.
					Vector3 prevScale = puddle.transform.parent.localScale;
					puddle.transform.SetParent(null);
					puddle.transform.localScale = prevScale;
				}

				this.puddlesSpawned = true;
			}
		}

		private void ChooseRandomPuddle()
		{
			if (this.puddles.Count < 2)
			{
				return;
			}

			int newPuddle = this.currentPuddle;

			// Rerolls until the index differs. Random.Range with ints excludes the upper bound, so
			// with 3 puddles and current 1 the result is 0 or 2.
			while (newPuddle == this.currentPuddle)
			{
				newPuddle = Random.Range(0, this.puddles.Count);
			}

			this.currentPuddle = newPuddle;
		}

		public void MoveToNewPuddle()
		{
			this.ChooseRandomPuddle();

			this.entity.PostSelfEvent(Events.ENTITY_TELEPORT, new MovementChangedEventArgs() { Position = this.puddles[this.currentPuddle].position });
		}

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);

			if (eventId == Events.ENTITY_ENEMY_VISUAL_DETECTED)
			{
				this.OnEnemyDetected(eventArgs);
			}

			if (eventId == Events.ENTITY_DIED)
			{
				DestroyPuddles();
			}
		}

		private void DestroyPuddles()
		{
			foreach (Transform puddle in this.puddles)
			{
				Entity puddleEntity = puddle.GetComponent<Entity>();
				puddleEntity.PostSelfEvent(Events.ENTITY_CHANGE_ANIMATION, new AnimationChangingEventArgs { AnimationName = "death", Loop = false });
			}
		}

		private void OnEnemyDetected(YagaEventArgs eventArgs)
		{
			if (!puddlesSpawned)
			{
				return;
			}
			foreach (Transform puddle in this.puddles)
			{
				puddle.SetParent(null, true);
				Entity puddleEntity = puddle.GetComponent<Entity>();
				puddleEntity.PostSelfEvent(Events.ENTITY_CHANGE_ANIMATION, new AnimationChangingEventArgs { AnimationName = this.SpawnCombatMove, Loop = false });
				
				GameObject VFXPuddle_puff = this.VFXPuddlePuff.Spawn();
				VFXPuddle_puff.transform.SetParent(puddle);
				VFXPuddle_puff.transform.localPosition = Vector2.zero;
				
				GameObject VFXPuddle_water_splash = this.VFXPuddleSplash.Spawn();
				VFXPuddle_water_splash.transform.SetParent(puddle);
				VFXPuddle_water_splash.transform.localPosition = Vector2.zero;
			}

			this.MoveToNewPuddle();

			Blackboard blackboard = GetComponent<Blackboard>();

			LayerMask targetLayer = blackboard.GetValue<LayerMask>("target_layer");
			// The combat move name is fixed here and does not use SpawnCombatMove, which above
			// only names the puddle animation.
			this.combatMoves.ExecuteCombatMove("Vodyanoy Mama Spawn", "unhide", targetLayer, null);

		}
	}
}

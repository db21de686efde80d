/*
 * After the "jump" animation completes, this move fires a volley of arrows whose size depends on
 * the caster's health. Each arrow aims at a freshly predicted target position plus a small random
 * offset, and the arrows are TimeBetweenArrows apart. After a further 2 s, the caster moves to the
 * target, or stays put if there is none, and plays "land".
 */
namespace yaga.code.game.combat.moves
{
	using System.Collections;
	using behaviours;
	using combat.datatypes;
	using engine;
	using game.utils;
	using UnityEngine;

	internal class CM_Nightingale_Arrow_Shower : CombatMoveScript
	{
		public GameObject ArrowGO;
		public float TimeBetweenArrows = 0.3f;
		public int NoOfArrowLevel_1 = 3;
		public int NoOfArrowLevel_2 = 4;
		public int NoOfArrowLevel_3 = 5;
		
		public float AnticipationTime = 1; // Simple heuristic to predict future player position
		public float ArrowsOffset = 0.1f;
		
		public override void OnCombatMoveStart()
		{
			base.OnCombatMoveStart();
		}

		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

			if (animationName == "jump" && eventName == "Complete")
			{
				var characterState = sourceEntity.GetComponent<CharacterStats>();
				// Below 0.33 fires level 3, below 0.66 fires level 2, and anything else fires
				// level 1; with the defaults, lower health means 5 arrows instead of 3.
				if (characterState.HealthRatio < 0.33)
				{
					StartCoroutine(ShootArrow(NoOfArrowLevel_3, TimeBetweenArrows));
				}
				else if (characterState.HealthRatio < 0.66)
				{
					StartCoroutine(ShootArrow(NoOfArrowLevel_2, TimeBetweenArrows));
				}
				else
				{
					StartCoroutine(ShootArrow(NoOfArrowLevel_1, TimeBetweenArrows));
				}
			}
		}

		public override void OnUpdate()
		{
			base.OnUpdate();
		}

		private IEnumerator ShootArrow(int noOfArrows, float delay)
		{
			for (int i = 0; i < noOfArrows; i++)
			{
				// The prediction is recomputed for every arrow, so later arrows follow a moving
				// target.
				Vector2 futurePos = GetFuturePlayerPos() + RandomTargetOffset();
				ArrowGO.Spawn(futurePos);
				yield return new WaitForSeconds(delay);
			}
			
			yield return new WaitForSeconds(2);
			var landPosition = state.CurrentTarget == null ? (Vector2)sourceEntity.transform.position : (Vector2)state.CurrentTarget.position;
			sourceEntity.PostSelfEvent((uint)Engine.MovementChanged, new MovementChangedEventArgs() {Position = landPosition});
			ChangeEntityAnimation("land");
		}
		
				        
		private Vector2 GetFuturePlayerPos()
		{
			if (state.CurrentTarget == null)
			{
				// With no target, the arrows fall around the caster itself.
				return sourceEntity.transform.position;
			}
			
			var characterMovement = state.CurrentTarget.GetComponent<components.MovementData>();
			Vector3 playerDirection = new Vector3(characterMovement.Facing.x, characterMovement.Facing.y, state.CurrentTarget.position.z);
			// Example: facing (0, 1), z of 0, speed 3 and the default AnticipationTime of 1 aim 3
			// units ahead of the target.
			Vector3 futurePos = state.CurrentTarget.position + playerDirection.normalized * characterMovement.DesiredSpeed.magnitude * AnticipationTime;
			return futurePos; 
		}
        
		Vector2 RandomTargetOffset()
		{
			// Unity's insideUnitCircle is a point in the unit disc, so the offset is at most
			// ArrowsOffset, or 0.1 by default.
			return ArrowsOffset * Random.insideUnitCircle;
		}
	}
}

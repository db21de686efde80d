/*
 * After the "jump" animation completes, this move rings the target's predicted position with
 * NoOfArrows arrows, spawned 0.05 s apart on a flattened circle with a little random jitter. It
 * then waits 2 s, moves the entity to the target's current position, or leaves it in place if
 * there is no target, and plays "land". The prediction is made once, so every arrow of the cage
 * centres on the same point.
 */
namespace yaga.code.game.combat.moves
{
	using System.Collections;
	using behaviours;
	using combat.datatypes;
	using engine;
	using game.utils;
	using UnityEngine;

	internal class CM_Nightingale_ArrowCage : CombatMoveScript
	{
		public GameObject ArrowGO;
		public float CageRadius = 3.0f;
		public float CageTilt = 0.5f;
		public float ArrowPrecision = 0.2f; // This is a number that sets how precise to be in the positioning of the arrows on the cage circle
		public int NoOfArrows = 10;
		public float AnticipationTime = 0.2f; // Simple heuristic to predict future player position
		
		public override void OnCombatMoveStart()
		{
			base.OnCombatMoveStart();
		}

		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

			if (animationName == "jump" && eventName == "Complete")
			{
				StartCoroutine(ShootArrow());
			}
		}

		public override void OnUpdate()
		{
			base.OnUpdate();
		}
		
		private IEnumerator ShootArrow()
		{
			// Each loop step rotates currentPoint by a fixed 360 / NoOfArrows degrees before using
			// it, so the first arrow sits one step past (CageRadius, 0) and the last one lands
			// back on it. Example: 10 arrows and a radius of 3 give a 36° step and a first point
			// near (2.43, 1.76).
			float angleBetweenPoints = 360f / NoOfArrows;
			float angle = angleBetweenPoints * Mathf.Deg2Rad;
			float cos = Mathf.Cos(angle);
			float sin = Mathf.Sin(angle); 

			float x1 = 0;
			float y1 = 0;

			Vector2 targetPos = GetFuturePlayerPos();
			Vector2 currentPoint = new Vector2(CageRadius, 0);

			for (int i = 0; i < NoOfArrows; i++)
			{
				x1 = currentPoint.x * cos - currentPoint.y * sin;
				y1 = currentPoint.y * cos + currentPoint.x * sin;
				
				var randX = Random.Range(-ArrowPrecision, ArrowPrecision);
				var randY = Random.Range(-ArrowPrecision, ArrowPrecision);

				currentPoint = new Vector2(x1, y1);
				
				// CageTilt scales only the vertical part, including its jitter, which turns the
				// circle into an ellipse; a radius of 3 and a tilt of 0.5 give a vertical
				// half-height of 1.5.
				ArrowGO.Spawn(new Vector2(targetPos.x + currentPoint.x + randX, targetPos.y + (currentPoint.y + randY) * CageTilt));
				yield return new WaitForSeconds(0.05f);
			}
			
			yield return new WaitForSeconds(2);
			// The landing spot is the target's actual position at this moment, not the earlier
			// prediction.
			var landPosition =  state.CurrentTarget == null ? (Vector2)sourceEntity.transform.position : (Vector2)state.CurrentTarget.position;
			sourceEntity.PostSelfEvent((uint)Engine.MovementChanged, new MovementChangedEventArgs() {Position = landPosition});
			ChangeEntityAnimation("land");
		}
				        
		private Vector2 GetFuturePlayerPos()
		{
			// With no target, the cage centres on the caster itself.
			if (state.CurrentTarget == null)
			{
				return sourceEntity.transform.position;
			}
			
			var characterMovement = state.CurrentTarget.GetComponent<components.MovementData>();
			Vector3 playerDirection = new Vector3(characterMovement.Facing.x, characterMovement.Facing.y, state.CurrentTarget.position.z);
			// Projects ahead along the target's facing by speed × AnticipationTime. Example:
			// facing (1, 0), z of 0, speed 4 and the default 0.2 place the point 0.8 units ahead.
			Vector3 futurePos = state.CurrentTarget.position + playerDirection.normalized * characterMovement.DesiredSpeed.magnitude * AnticipationTime;
			return futurePos; 
		}
	}
}

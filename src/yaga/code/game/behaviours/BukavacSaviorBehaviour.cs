/*
 * Runs a scripted appearance: land, attack any enemies in range, then jump away and recycle. Start
 * snapshots the camera size, enters the land state, and starts either the landing attack or a
 * plain land animation. Animation-complete events then lead from land to a ranged attack, from the
 * attack to the jump, and from the jump to recycling. In the land and jump states, Update sets the
 * camera size from curves sampled by how far the current animation has progressed; in the land
 * state it also sets the gameplay time scale this way.
 */
namespace yaga.code.game.behaviours
{
	using UnityEngine;
	using yaga.code.engine;
	using yaga.code.game.managers.animationState;
	using Spine.Unity;
	using yaga.code.game.combat;
	using yaga.code.game.utils;

	public class BukavacSaviorBehaviour : YagaBehaviour
	{
		public AnimationCurve ZoomCurve;

		public AnimationCurve TimeCurve;

		private const string UniqueName = "BukavacSaviorBehaviour";

		private BukavacState bukavacState;

		private CombatMoves combatMoves;
		/// <summary>
		/// Holds the game time elapsed since the last ChangeState, not a time scale.
		/// </summary>
		private float timescale;
		private float currentAnimationDuration;
		private float initialCameraSize;

		private SkeletonAnimation skelAnim;

		private void Start()
		{
			this.initialCameraSize = Globals.Instance.InGameCamera.orthographicSize;
			this.skelAnim = this.GetComponent<SkeletonAnimation>();
			this.combatMoves = entity.GetComponent<CombatMoves>();
			RaycastHit2D[] hits = new RaycastHit2D[20];

			// Looks for colliders on the Enemy layer within radius 20 of the object; with zero
			// direction the cast only finds what already overlaps.
			Physics2D.CircleCastNonAlloc(this.transform.position, 20f, Vector2.zero, hits, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Enemy"));
			this.ChangeState(BukavacState.BukavacStateLand, "land");

			if(FoundTarget(hits))
			{
				TriggerBukavacAttack("BukavacSaviorLand", "land");
			}
			else
			{
				YagaEventsHelper.ChangeAnimation(this.entity, "land", false);
			}
		}

		private void Update()
		{
			// In the attack state the camera size and time scale keep whatever values were last
			// set.
			if(this.bukavacState == BukavacState.BukavacStateAttack)
			{
				return;
			}

			this.timescale += YagaTime.GetElapsedGameTime(this.entity);
			switch (this.bukavacState)
			{
				case BukavacState.BukavacStateLand:
					{
						// With a 2 second land animation and 0.5 seconds elapsed, both curves are
						// sampled at 0.25.
						YagaTime.SetGameplayTimeScale(TimeCurve.Evaluate(timescale / currentAnimationDuration));
						Globals.Instance.InGameCamera.orthographicSize = initialCameraSize * ZoomCurve.Evaluate(timescale/ currentAnimationDuration);
						break;
					}
				case BukavacState.BukavacStateJump:
					{
						// Sampling at 1 minus progress plays the zoom curve backwards over the
						// jump.
						Globals.Instance.InGameCamera.orthographicSize = initialCameraSize * ZoomCurve.Evaluate(1f-timescale / currentAnimationDuration);
						break;
					}
				default:
					break;
			}
		}

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);
			if (eventId != Events.MESSAGE_TIMELINE_ANIMATION_EVENT)
			{
				return;
			}

			// handle animations behavior here.
			var args = eventArgs as AnimationEventArgs;

			//if firs land animation finishes
			if (args.AnimationName == "land" && args.AnimationEvent == CachedAnimationState.EventComplete)
			{
				this.ChangeState(BukavacState.BukavacStateAttack, "puke");
				TriggerBukavacAttack("BukavacSaviorRanged", "puke");
			}

			if (args.AnimationName == "puke" && args.AnimationEvent == CachedAnimationState.EventComplete)
			{
				this.combatMoves.ForceCancelActiveMove();
				//trigger a jump animation after the attack
				this.ChangeState(BukavacState.BukavacStateJump, "jump_simple");
				YagaEventsHelper.ChangeAnimation(this.entity, "jump_simple", true);
            }

			if(args.AnimationName == "jump_simple" && args.AnimationEvent == CachedAnimationState.EventComplete)
			{
				this.gameObject.Recycle();
			}
		}

		private void TriggerBukavacAttack(string combatMove, string animation)
		{
			// Casts again instead of reusing Start's hits, so targets are looked up anew each
			// time. If none are found, the object goes straight to the jump state.
			RaycastHit2D[] hits = new RaycastHit2D[20];
			Physics2D.CircleCastNonAlloc(this.transform.position, 20f, Vector2.zero, hits, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Enemy"));
			if (FoundTarget(hits))
			{
				//Start attack with the closest target
				this.combatMoves.ExecuteCombatMove(combatMove, animation, 1 << LayerMask.NameToLayer("Enemy"), hits[0].transform, true);
			}
			else
			{
				//trigger a jump animation after the attack
				this.ChangeState(BukavacState.BukavacStateJump, "jump_simple");
				YagaEventsHelper.ChangeAnimation(this.entity, "jump_simple", true);
			}
		}

		private bool FoundTarget(RaycastHit2D[] hits)
		{
			foreach (var hit in hits)
			{
				if (hit.collider != null)
				{
					return true;
				}
			}

			return false;
		}

		private void ChangeState(BukavacState state, string AnimationName)
		{
			this.bukavacState = state;
			this.timescale = 0;
			// The duration comes from the Spine skeleton data, so AnimationName must name an
			// animation in that skeleton.
			this.currentAnimationDuration = this.skelAnim.skeletonDataAsset.GetSkeletonData(true).FindAnimation(AnimationName).duration;
		}
	}
}

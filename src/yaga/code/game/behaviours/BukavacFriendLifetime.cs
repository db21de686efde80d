/*
 * Makes the object leave after a set time. Once its entity-scaled timer reaches Lifetime, it still
 * has willpower and no combat move is active, its behaviour tree is switched off and it plays a
 * jump. The object is recycled when that jump completes. A completed death animation is followed
 * by the yield_failure animation.
 */
namespace yaga.code.game.behaviours
{
	using yaga.code.engine;
	using yaga.code.engine.renderer;
	using yaga.code.game.managers.animationState;
	using yaga.code.game.combat;
	using NodeCanvas.BehaviourTrees;
	using NodeCanvas;
    using yaga.code.game.utils;

    public class BukavacFriendLifetime : YagaBehaviour
	{
		public float Lifetime = 15f;
		private float timelapse = 0f;
		private bool runningAway = false;
		private CombatMoves combatMoves;
		private BehaviourTreeOwner behaviourTree;
		private CharacterStats charStats;

        private void Start()
		{
			this.behaviourTree = this.GetComponent<BehaviourTreeOwner>();
			this.combatMoves = entity.GetComponent<CombatMoves>();
			charStats = this.GetComponent<CharacterStats>();
		}

		private void Update()
		{
			timelapse += YagaTime.GetElapsedGameTime(entity);
			// All four conditions are rechecked every frame. A leave held back by an active move
			// therefore happens on the first frame after the move ends, and runningAway makes it
			// happen only once.
			if(timelapse >= Lifetime && charStats.CurrentWillpower > 0 && runningAway == false && !this.combatMoves.HasActiveMove())
			{
				this.runningAway = true;
				this.behaviourTree.enabled = false;
                YagaEventsHelper.ChangeAnimation(entity, "jump_simple", false);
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
			if(runningAway && args.AnimationName == "jump_simple" && args.AnimationEvent == CachedAnimationState.EventComplete)
			{
                this.gameObject.Recycle();
			}
            else if (args.AnimationName == "death" && args.AnimationEvent == CachedAnimationState.EventComplete)
            {
                YagaEventsHelper.ChangeAnimation(entity, "yield_failure", false);
            }
        }
	}
	}

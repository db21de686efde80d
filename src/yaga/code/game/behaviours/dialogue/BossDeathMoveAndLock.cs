/*
 * Moves a defeated boss into place for a dialogue and raises OnFinishedBossDialogueSetupEvent once
 * cameraFinshedIntro, ivanFinishedIntro and bossFinishedIntro are all true.
 * TransitionToDialogueMode runs the inherited transition, subscribes to the boss's events, and
 * starts either a jump or a pathfound run. A jump ends by placing the boss at BossFinalLocation
 * and playing the land animation; a run ends when the boss reports reaching its destination.
 * Either ending calls BossMovementEnded, which plays the death animation, sets facing, stops
 * movement and disables pathfinding, colliders and movement. UpdateIntroStatus then checks the
 * flags.
 */
namespace yaga.code.game.behaviours.dialogue
{
	using System;
	using UnityEngine;
	using Spine.Unity;
	using yaga.code.engine;
	using yaga.code.game.components;
	using yaga.code.game.managers.animationState;
	using yaga.code.game.utils;

	/// <summary>
	/// This behaviour goes hand in hand with enabling the dialog component. 
	/// First it triggers the boss movement according to the type of movement it's selected, then triggers the dialogue intro nd a bunch of other behaviours.
	/// </summary>
	internal class BossDeathMoveAndLock : PlayerMoveAndLock
	{
		[Header("Locations")]
		public GameObject IvanFinalLocation;

		public GameObject BossFinalLocation;

		public GameObject SceneCenter;

		[Header("Animations")]
		public string JumpAnimation;

		public string LandAnimation;

		public string RunAnimation;

		public string DeathAnimation;

		public string YieldAnimationLoop;

		public string YieldFailure;
		public string YieldFailureNoBlood;

		[Header("Facing")]
		public bool SetFacing;

		public Vector2 DesiredFacing;

		private const string UniqueName = "BossDeathDialogueEncounter";

		// Boss
		private SkeletonAnimation currentBossSkeleton;

		private Entity bossEntity;

		protected bool bossFinishedIntro;

		public delegate void FinishedBossDialogueSetupEventHandler(Entity playerEntity);

		public event FinishedBossDialogueSetupEventHandler OnFinishedBossDialogueSetupEvent;

		public void TransitionToDialogueMode(Entity playerEntity, Entity currentBossEntity, BossMovementType movementType, Action callback = null)
		{
			this.playerEntity = playerEntity;
			this.TransitionToDialogueMode(playerEntity, callback);

			Entity playerEntityMe = Globals.Instance.CurentGameState.Players[0].Entity;
			this.bossEntity = currentBossEntity;
			// OnBossEvents receives both movement endings through this subscription.
			this.bossEntity.RegisterForEvents(OnBossEvents);

			if (movementType == BossMovementType.Jump)
			{
				YagaEventsHelper.ChangeAnimation(this.bossEntity, JumpAnimation, false);
			}
			else if (movementType == BossMovementType.Run)
			{
				YagaEventsHelper.ChangeAnimation(this.bossEntity, RunAnimation, true);
				BossRunToLocation();
			}
		}

		private void BossRunToLocation()
		{
			// enable movement/colliders
			this.bossEntity.MovementEnable(true);
			// Movement is switched on so the pathfinder can move the boss, and colliders stay off
			// during the run.
			this.bossEntity.CollidersEnable(false);

			// start pathfinding
			PathfinderBehaviour pathfinding = this.bossEntity.GetComponent<PathfinderBehaviour>();
			pathfinding.enabled = true;
			pathfinding.PathfindingTarget = BossFinalLocation.transform.position;
		}

		private void OnBossEvents(uint eventId, YagaEventArgs eventArgs)
		{
			if (eventId == Events.MESSAGE_ENTITY_REACHED_DESTINATION)
			{
				this.BossMovementEnded();
				this.UpdateIntroStatus();
			}
			else if (eventId == Events.MESSAGE_TIMELINE_ANIMATION_EVENT)
			{
				AnimationEventArgs args = eventArgs as AnimationEventArgs;
				// Animation events with no name are ignored before any name comparison.
				if (string.IsNullOrEmpty(args.AnimationName))
				{
					return;
				}

				// boss jump
				if (args.AnimationName == this.JumpAnimation && args.AnimationEvent == CachedAnimationState.EventComplete)
				{
					// The jump moves nothing on its own; the boss is placed at the final location
					// when the jump animation completes.
					this.bossEntity.transform.position = this.BossFinalLocation.transform.position;
					YagaEventsHelper.ChangeAnimation(this.bossEntity, this.LandAnimation, false);
				}

				if (args.AnimationName == this.LandAnimation && args.AnimationEvent == CachedAnimationState.EventComplete)
				{
					this.BossMovementEnded();
					this.UpdateIntroStatus();
				}

				// boss death
				if (args.AnimationName == this.DeathAnimation && args.AnimationEvent == CachedAnimationState.EventComplete)
				{
					// After the death animation completes, the yield loop plays until another
					// animation replaces it, such as the yield failure animations handled below.
					YagaEventsHelper.ChangeAnimation(this.bossEntity, this.YieldAnimationLoop, true);
				}

				// boss yield
                if (args.AnimationName == this.YieldFailure || args.AnimationName == this.YieldFailureNoBlood)
                {
                    if (args.AnimationEvent == CachedAnimationState.EventComplete)
                    {
                        EntityDeath bossDeathBehaviour = this.bossEntity.GetComponent<EntityDeath>();
                        // Unity's object truth test skips activation when no corpse collider
                        // object is assigned.
                        if (bossDeathBehaviour.CorpseColliders)
                        {
                            bossDeathBehaviour.CorpseColliders.SetActive(true);
                        }
                    }
				}
			}
		}

		private void BossMovementEnded()
		{
			// add boss death animation
			YagaEventsHelper.ChangeAnimation(this.bossEntity, this.DeathAnimation, false);

			// need to disable boss movement before the UpdateIntroStatus() function which enables the dialog
			this.bossFinishedIntro = true;
			MovementData bossMovementData = this.bossEntity.GetComponent<MovementData>();
			if (bossMovementData)
			{
				Vector2 desiredFacing = new Vector2(1f,0f);
                // Faces the boss toward sceneCenter along x. With the center at x 10 and the boss
                // at x 4 the sign is 1 and facing is (1, 0); with the boss at x 12 it is (-1, 0).
                // Mathf.Sign returns 1 for 0, so a boss exactly at the center gets (1, 0).
                float sign = Mathf.Sign(this.sceneCenter.transform.position.x - this.bossEntity.transform.position.x);
				desiredFacing *= sign;
				// SetFacing replaces the computed direction with DesiredFacing.
				if (this.SetFacing)
				{ 
					desiredFacing = this.DesiredFacing; 
				}
				bossMovementData.ForceFacing(desiredFacing);
					
				// Stopping movement, clearing input and resetting the desired speed leaves the
				// boss standing at its final spot.
				bossMovementData.StopMovement();
				bossMovementData.InputDirection = Vector2.zero;
				bossMovementData.ResetDesiredSpeed();
			}

			// remove the boss pathfinding component if it's movement is jump or run
			PathfinderBehaviour bossPathfinding = this.bossEntity.GetComponent<PathfinderBehaviour>();
			if (bossPathfinding)
			{
				bossPathfinding.enabled = false;
			}

			this.RemoveBossFromQuadTree();
		}

		protected override void UpdateIntroStatus()
		{
			// cameraFinshedIntro and ivanFinishedIntro are inherited flags. The event fires only
			// when all three flags are set, and it fires again on any later call while they stay
			// set.
			if (this.cameraFinshedIntro
			    && this.ivanFinishedIntro
			    && this.bossFinishedIntro)
			{
				if (this.OnFinishedBossDialogueSetupEvent != null)
				{
					this.OnFinishedBossDialogueSetupEvent(this.playerEntity);
				}
			}
		}

		public void RemoveBossFromQuadTree()
		{
			this.bossEntity.CollidersEnable(false);
			this.bossEntity.MovementEnable(false);
		}
	}
}

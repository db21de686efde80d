/*
 * Drives a player's grappling-hook throw. At start it records which button began the move and
 * turns on a straight cursor trail; when the throw-start animation completes, a looping throw
 * animation takes over. Each OnUpdate blocks look-at. On the first frame the secondary button is
 * up or a different button press is recorded, the hook is marked shot, look-at and the trail are
 * turned off, and a return sound and InterruptableAttack are posted. The spawned DMG_GrapplingHook
 * damager gets this move's pushback settings and calls OnHookReturned, which plays the end
 * animation.
 */
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.damagers;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using DamagerAttackScript = yaga.code.game.combat.datatypes.DamagerAttackScript;

namespace yaga.code.game.combat.moves
{
	internal class CM_GrapplingHook : CombatMoveScript
	{
		public float PushbackDistance = 3f;

		private InputData inputData;
		/// <summary>
		/// Id of the button that began the move, compared every update with the latest press to
		/// detect a new one.
		/// </summary>
		private uint buttonId;
		
		private DMG_GrapplingHook grapplingHook;

		private bool hookShot;

		public bool ShouldDoPushback;

		public HookBehaviourType HookBehaviourType;
		
		public override void OnCombatMoveStart()
		{
			base.OnCombatMoveStart();
			inputData = sourceEntity.GetComponent<InputData>();
			buttonId = inputData.LastButtonPressedId;
			sourceEntity.GetComponent<PlayerController>().EnableCursorTrail(true);
			sourceEntity.GetComponent<PlayerController>().SetCursorTrailType(CursorTrailType.Straight);
		}

		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
			if (animationName == "hook_throw_start" && eventName == "Complete")
			{
				StartLoop();
			}
		}

		private void StartLoop()
		{
			ChangeEntityAnimation("hook_throw_loop", true);
		}

		public override void OnUpdate()
		{
			base.OnUpdate();
			sourceEntity.PostSelfEvent(Strings.Events.EntityBlockLookAt);
			
			var buttonHeld = inputData.SecondaryIsPressed;
			
			if (!hookShot)
			{
				// Letting go, or pressing a button other than the one that began the move, counts
				// as release; after this hookShot stays true, so the block runs at most once per
				// move.
				if (!buttonHeld || (buttonHeld && buttonId != inputData.LastButtonPressedId))
				{
					movementData.LookAtEnabled = false;
					hookShot = true;
					sourceEntity.GetComponent<PlayerController>().EnableCursorTrail(false);
					sourceEntity.PostSelfEvent(Strings.Events.PlayGrapplingHookReturnSound);
					entity.PostSelfEvent(Strings.Events.InterruptableAttack);
				}
			}
		}

		public override void OnDamagerPostConfig(DamagerAttackScript damager)
		{
			base.OnDamagerPostConfig(damager);
			grapplingHook = damager.GetComponent<DMG_GrapplingHook>();
			// The hook's return drives EndLoop; cancel and end both unsubscribe, so the damager
			// stops calling into this move once it is over.
			grapplingHook.OnHookReturned += OnHookReturned;
			grapplingHook.ShouldDoPushback = ShouldDoPushback;
			grapplingHook.PushbackDistance = PushbackDistance;
			grapplingHook.HookBehaviourType = HookBehaviourType;
		}

		private void OnHookReturned()
		{
			EndLoop();
		}

		private void EndLoop()
		{
			// Keeps the end animation from being restarted if the return is reported again while
			// it is already playing.
			if (state.CurrentAnimationName == "hook_throw_end")
			{
				return;
			}
			ChangeEntityAnimation("hook_throw_end", false);
		}
		
		public override void OnCanceled()
		{
			base.OnCanceled();
			sourceEntity.GetComponent<PlayerController>().EnableCursorTrail(false);
			if (grapplingHook)
			{
				grapplingHook.OnHookReturned -= OnHookReturned;
				// Only a cancel tells the hook the move was canceled; a normal end just
				// unsubscribes.
				grapplingHook.CombatMoveCanceled();
			}
		}

		public override void OnCombatMoveEnd()
		{
			if (grapplingHook)
			{
				grapplingHook.OnHookReturned -= OnHookReturned;
			}
			base.OnCombatMoveEnd();
			
		}
	}
}

/*
 * Runs a charged melee attack. When the start animation completes, it switches to a looping charge
 * animation, spawns a loop effect and starts a looping charge sound. Each update then checks
 * whether the melee button that began the move is still held. On release, it recycles the effect,
 * plays the end animation and stops the sound. The swing sound plays when the end animation
 * starts, and cancelling tears down the sound and effect without the end animation.
 */
using FMOD.Studio;
using UnityEngine;
using yaga.code.engine.audio;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
	internal class CM_IvanMeleeCharged : CombatMoveScript
	{
		[FMODUnity.EventRef]
		public string ChargeSoundID = "";

		[FMODUnity.EventRef]
		public string SwingSoundID = "";

		public GameObject VFXLoopPrefab;
		
		private GameObject vfxLoop;
		private AudioEventInstance ChargeLoopFMODEvent;
		private InputData inputData;
		/// <summary>
		/// Id of the press that started the move; a later press of another button changes
		/// LastButtonPressedId and counts as a release.
		/// </summary>
		private uint buttonId;
		/// <summary>
		/// While false, TryEndLoop does nothing, so releasing during the start animation is ignored
		/// until the loop begins, and the loop then ends on its first update.
		/// </summary>
		private bool isInLoop;

		public override void OnCombatMoveStart()
		{
			base.OnCombatMoveStart();

			inputData = sourceEntity.GetComponent<InputData>();
			buttonId = inputData.LastButtonPressedId;

			isInLoop = false;
		}

		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

			if (animationName == "melee_charged_start" && eventName == "Complete")
			{
				ChangeEntityAnimation("melee_charged_loop", true);

				vfxLoop = VFXLoopPrefab.Spawn(sourceEntity.transform.position);
				isInLoop = true;

				ChargeLoopFMODEvent = YagaAudioHelper.TryPlaySoundWithID(ChargeSoundID, sourceEntity.gameObject, true, true);
			}
			else if (animationName == "melee_charged_end" && eventName == "Start")
			{
				YagaAudioHelper.TryPlaySoundWithID(SwingSoundID, sourceEntity.gameObject, true, true);
			}
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			TryEndLoop();

			// Copies the entity's scale onto the effect every frame, so the effect follows any
			// scale change of the entity.
			if (vfxLoop)
			{
				vfxLoop.transform.localScale = sourceEntity.transform.localScale;
			}
		}

		public override void OnCanceled()
		{
			base.OnCanceled();

			CancelLoopSFX();
			if (vfxLoop)
			{
				vfxLoop.Recycle();
			}
		}

		private void TryEndLoop()
		{
			if (!isInLoop) return;

			bool isPressed = inputData.MeleeIsPressed;
			// Ends the charge when melee is released, or when it is still held but another button
			// was pressed since the move began.
			if (!isPressed || (isPressed && inputData.LastButtonPressedId != buttonId))
			{
				EndLoop();
			}
		}

		private void EndLoop()
		{
			// Cleared first so later updates skip EndLoop and do not restart the end animation
			// every frame.
			isInLoop = false;

			if (vfxLoop)
			{
				vfxLoop.Recycle();
			}

			ChangeEntityAnimation("melee_charged_end", false);

			CancelLoopSFX();
		}

		/// <summary>
		/// The validity check lets this run from both EndLoop and OnCanceled; after clearHandle the
		/// handle is no longer valid, so a second call does nothing.
		/// </summary>
		private void CancelLoopSFX()
		{
			if (ChargeLoopFMODEvent.isValid())
			{
				ChargeLoopFMODEvent.stop(STOP_MODE.IMMEDIATE);
				ChargeLoopFMODEvent.release();
				ChargeLoopFMODEvent.clearHandle();
			}
		}
	}
}

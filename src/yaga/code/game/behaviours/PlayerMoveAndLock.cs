/*
 * Switches the player between free play and a locked dialogue setup. TransitionToDialogueMode
 * cancels combat moves, disables input and turns on god mode, walks the player to the nearest
 * stage point, and retargets and rescales the ProCamera2D camera. One flag tracks the camera and
 * one tracks the walk; each is set when its part ends, and UpdateIntroStatus raises
 * OnFinishedSetupEvent once both are true. TransitionToWorldMode undoes these steps from the
 * cached targets, size and god-mode state, so it relies on an earlier TransitionToDialogueMode
 * with the same Should flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.components;
using yaga.code.game.map_generation;
using yaga.code.game.utils;
using Com.LuisPedroFonseca.ProCamera2D;

namespace yaga.code.game.behaviours
{
	internal class PlayerMoveAndLock : YagaBehaviour
	{
		/// <summary>
		/// Receives the entity given to TransitionToDialogueMode once both the camera and the walk
		/// have finished.
		/// </summary>
		public delegate void FinishedSetupEventHandler(Entity playerEntity);
		
		public float CameraTargetSize;
		public float TransitionDuration;

		[Header("Camera Settings")]
		public bool ShouldMoveCamera = true;
		public bool ShouldScaleCamera = true;
		public bool ShouldMoveIvan = true;
		
		protected Entity playerEntity;
		/// <summary>
		/// Set to -1 in GetReferences and overwritten only when ShouldScaleCamera is on; this is
		/// the size TransitionToWorldMode scales back to.
		/// </summary>
		protected float cachedCameraSize;
		
		/// <summary>
		/// Copy of the camera's targets, taken before they are removed, so they can be added back
		/// when leaving dialogue.
		/// </summary>
		public List<CameraTarget> cachedCameraTargets;
		protected Transform sceneCenter;
		protected List<Transform> ivanPositions;

		/// <summary>
		/// Kept so TransitionToWorldMode can stop a walk that has not finished.
		/// </summary>
		protected Coroutine ivanTranslation;
		
		protected bool cameraFinshedIntro;
		protected bool ivanFinishedIntro;
		
		/// <summary>
		/// God-mode value from before dialogue, so leaving turns god mode off only if it was off
		/// before.
		/// </summary>
		private bool godModePreviousToConversationStart;

		public event FinishedSetupEventHandler OnFinishedSetupEvent;

		public override void GetReferences()
		{
			base.GetReferences();

			// Creating POI for ivan's transition
			this.sceneCenter = this.transform.Find("scene_center");
			this.ivanPositions = new List<Transform>();
			
			// Enumerating a Transform yields its direct children, so each child of ivan_positions
			// is a candidate stop.
			foreach (Transform t in this.transform.Find("ivan_positions"))
				this.ivanPositions.Add(t);

			// Cache a default camera size
			this.cachedCameraSize = -1;
		}

		public void TransitionToDialogueMode(Entity playerEntity, Action callback = null)
		{
			this.playerEntity = playerEntity;
			// A part that is switched off starts as finished, so it never holds back the finished
			// event.
			cameraFinshedIntro = !this.ShouldMoveCamera && !this.ShouldScaleCamera;
			ivanFinishedIntro = !this.ShouldMoveIvan;
			
			IvanCombatMoves combatMoves = playerEntity.GetComponent<IvanCombatMoves>();
			// Clears buffered and active moves so no attack carries on into the dialogue.
			if (combatMoves)
			{
				combatMoves.FlushBufferedMoves();
				combatMoves.ForceCancelActiveMove(true);
			}

			// Disable player input
			this.EnablePlayerController(false);

			if (this.ShouldMoveIvan)
			{
				// Move player to closed position
				MoveIvan();
			}

			// Center camera on dialogue stage
			Camera inGameCamera = Globals.Instance.InGameCamera;
			ProCamera2D procamera = inGameCamera.GetComponent<ProCamera2D>();

			if (this.ShouldMoveCamera)
			{
				// Copied before RemoveAllCameraTargets, because the live list is about to be
				// emptied.
				cachedCameraTargets = new List<CameraTarget>(procamera.CameraTargets);
				procamera.RemoveAllCameraTargets(TransitionDuration);
				procamera.AddCameraTarget(sceneCenter, 1f, 
					1f, TransitionDuration);

				ProCamera2DForwardFocus forwardFocus = inGameCamera.GetComponent<ProCamera2DForwardFocus>();
				// Forward focus is off so the camera rests on the scene center without a
				// look-ahead offset.
				forwardFocus.enabled = false;
			}

			if (this.ShouldScaleCamera)
			{
				cachedCameraSize = inGameCamera.orthographicSize;
				
				// Cache environment orthographic size, for returning things back
				if (GetComponentInParent<YagaRoom>() != null)
					GetComponentInParent<YagaRoom>().CacheDefaultCameraSize();

				// Center camera on dialogue stage
				procamera.UpdateScreenSize(CameraTargetSize, TransitionDuration);
			}

			// The camera's end is timed, not observed. With no camera work the status is checked
			// at once, which fires the event right away if the walk is also off.
			if (!cameraFinshedIntro)
			{
				StartCoroutine(UpdateCameraIntroStatus(TransitionDuration));
			}
			else
			{
				this.UpdateIntroStatus();
			}
		}

		private void MoveIvan()
		{
			Vector2 targetPos = GetClosestPositionToIvan();
			ivanTranslation = StartCoroutine(IvanTranslation(targetPos));
		}

		/// <summary>
		/// Picks the stop with the smallest isometric distance to the player; with no stops it
		/// returns Vector2.zero.
		/// </summary>
		private Vector2 GetClosestPositionToIvan()
		{
			float minDistance = float.MaxValue;
			Transform minTransform = null;
			
			foreach (Transform t in this.ivanPositions)
			{
				float distance = YagaMath.IsometricDistanceHack(playerEntity.transform.position, t.transform.position);
				if (distance < minDistance)
				{
					minDistance = distance;
					minTransform = t;
				}
			}

			if (minTransform != null)
				return minTransform.position;

			return Vector2.zero;
		}

		/// <summary>
		/// Steers the player by faking input toward the target each frame, with the collider as a
		/// trigger and AutoAvoid off so nothing blocks the path. It stops within 0.2 units or after
		/// about 3 seconds. It then snaps the player onto the target and faces them horizontally
		/// toward the scene center, restores collider and AutoAvoid, and reports completion.
		/// </summary>
		protected IEnumerator IvanTranslation(Vector2 targetPos)
		{
			Collider2D collider = playerEntity.GetComponent<Collider2D>();
			collider.isTrigger = true;

			MovementData movementData = playerEntity.GetComponent<MovementData>();
			InputData inputData = playerEntity.GetComponent<InputData>();
			MoveBehaviour moveBehaviour = playerEntity.GetComponent<MoveBehaviour>();
			Vector2 diff = targetPos - (Vector2)playerEntity.transform.position;

			moveBehaviour.AutoAvoid = false;
			float timeLimit = 3f;
			while (diff.magnitude > .2f)
			{
				inputData.UserInputDetected = true;
				movementData.AnimationTranslationFlag = 1f;
				movementData.ForceFacing(diff.normalized);
				movementData.InputDirection = diff.normalized;

				diff = targetPos - (Vector2)playerEntity.transform.position;

				timeLimit -= Time.deltaTime;
				if (timeLimit < 0)
					break;
				
				yield return null;
			}
			
			movementData.InputDirection = Vector2.zero;
			movementData.ForceSetPosition(targetPos);
			// Example: target x = 2 and scene center x = 5 give Sign(3) = 1, so the player faces
			// (1, 0), to the right.
			Vector2 newFacing = new Vector2(1, 0) * Mathf.Sign(sceneCenter.transform.position.x - targetPos.x);
			movementData.ForceFacing(newFacing, true);

			
			collider.isTrigger = false;

			ivanFinishedIntro = true;
			moveBehaviour.AutoAvoid = true;
			this.UpdateIntroStatus();
		}

		protected IEnumerator UpdateCameraIntroStatus(float transitionDuration)
		{
			// Waits 0.2 seconds longer than the camera tween, so the tween has settled before the
			// camera counts as done.
			yield return new WaitForSeconds(transitionDuration + 0.2f);

			cameraFinshedIntro = true;
			this.UpdateIntroStatus();
		}

		protected virtual void UpdateIntroStatus()
		{
			// Both the timer and the walk call this, so whichever finishes last raises the event.
			if (cameraFinshedIntro && ivanFinishedIntro && OnFinishedSetupEvent != null)
			{
				OnFinishedSetupEvent(playerEntity);
			}
		}

		public void TransitionToWorldMode()
		{
			// playerEntity is cleared at the end of this method, so a call outside dialogue mode
			// does nothing.
			if (playerEntity == null)
				return;

			// Re-enable player input
			EnablePlayerController(true);
			
			// Stops a walk still in progress and undoes IvanTranslation's collider and AutoAvoid
			// changes, since its own cleanup then never runs.
			if (ivanTranslation != null)
			{
				StopCoroutine(ivanTranslation);
				// Undone only if the walk had not already finished, since IvanTranslation restores
				// these itself on completion.
				if (!ivanFinishedIntro)
				{
					playerEntity.GetComponent<Collider2D>().isTrigger = false;
					playerEntity.GetComponent<MoveBehaviour>().AutoAvoid = true;
				}
			}

			Camera inGameCamera = Globals.Instance.InGameCamera;
			ProCamera2D procamera = inGameCamera.GetComponent<ProCamera2D>();

			if (this.ShouldMoveCamera)
			{
				// Restore camera position to where it was
				foreach (var cachedCameraTarget in cachedCameraTargets)
				{
					// Old targets come back with zero duration, while the scene center fades out
					// over TransitionDuration.
					procamera.AddCameraTarget(
						cachedCameraTarget.TargetTransform, 
						1f, 
						1f, 
						0f);
				}
				
				procamera.RemoveCameraTarget(sceneCenter, TransitionDuration);
                
				ProCamera2DForwardFocus forwardFocus = inGameCamera.GetComponent<ProCamera2DForwardFocus>();
				forwardFocus.OnReset();
				forwardFocus.enabled = true;
			}

			if (this.ShouldScaleCamera)
			{
				// Restore default camera size
				procamera.UpdateScreenSize(this.cachedCameraSize, TransitionDuration);
			}

			// Clearing this marks dialogue mode as over.
			this.playerEntity = null;
		}
        
		protected void EnablePlayerController(bool enabled)
		{
			PlayerController pc = playerEntity.GetComponent<PlayerController>();
			pc.enabled = enabled;

			CharacterStats stats = playerEntity.GetComponent<CharacterStats>();

			if (enabled == false)
			{
				this.godModePreviousToConversationStart = stats.GodMode;
				stats.GodMode = true;
			}

			// Example: if GodMode was already true before dialogue, it stays true after leaving.
			if (enabled == true && this.godModePreviousToConversationStart == false)
			{
				stats.GodMode = false;
			}
		}
	}
}

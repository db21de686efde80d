/*
 * Handles aiming while the source entity is in target mode, and runs every update. First, on
 * non-keyboard controllers, it snaps the stick direction toward the nearest target within a cone
 * and makes that target current. Then it casts a ray along the resulting facing and posts a
 * highlight event to the first enemy or breakable hit. Snapping runs first, so the highlight ray
 * uses the facing it just recomputed. Both passes accept a breakable only when its
 * WeaponVulnerability is DevWeapon. InputData and PlayerController are cached at move start and
 * must exist on the source entity.
 */
using yaga.code.game.behaviours;
using yaga.code.game.components;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
	using combat.datatypes;
	using engine;
	using Rewired;
	using scriptableobjects.datatypes;
	using UnityEngine;
	using utils;

	internal class CM_MultipleTargetsSelection : CombatMoveScript
	{
		/// <summary>
		/// Starts as the raw stick input and is replaced by the direction to a snapped target; it
		/// is then written back as the input direction.
		/// </summary>
		private Vector2 aimingDirection;
		
		private InputData inputData;

		private Transform[] allTargets;
		private PlayerController playerController;

		public override void OnCombatMoveStart()
		{
			base.OnCombatMoveStart();
			this.inputData = sourceEntity.GetComponent<InputData>();
			this.playerController = sourceEntity.GetComponent<PlayerController>();			
		}

		public override void OnUpdate()
		{
			this.TryToSnapToEnemies();
			this.TryToHiglightEnemies();
		}

		private void TryToHiglightEnemies()
		{
			if (!this.state.IsInTargetMode)
			{
				return;
			}

			// Only the first collider along the facing within SearchTargetRange counts, so a
			// closer breakable can hide an enemy behind it.
			RaycastHit2D raycastHit = Physics2D.Raycast(
				this.sourceEntity.transform.position, 
				this.movementData.Facing, 
				this.settings.SearchTargetRange, 
				this.GetEnemyLayer()
			);

			if (raycastHit.transform != null)
			{
				Entity hitEntity = raycastHit.transform.GetComponent<Entity>();
				if (hitEntity != null)
				{
					ObstacleBreakable breakable = hitEntity.GetComponent<ObstacleBreakable>();
					
					if (breakable == null || breakable.WeaponVulnerability == WeaponUsed.DevWeapon)
					{
						hitEntity.PostSelfEvent((uint) CombatEvent.HighlightTarget);
					}
				}
			}
		}
		
		int GetEnemyLayer()
		{
			// Example: if "Enemy" is layer 8 and "Hitable_Environment" is layer 9, the mask is 256
			// | 512 = 768.
			int layerMask = 1 << LayerMask.NameToLayer("Enemy");
			int envManipulatorMask = 1 << LayerMask.NameToLayer("Hitable_Environment");
			return layerMask | envManipulatorMask;
		}
		
		private void TryToSnapToEnemies()
		{
			if (!this.state.IsInTargetMode)
			{
				return;
			}

			// The target list is refreshed before the keyboard check, so it is updated for
			// keyboard players as well.
			allTargets = Globals.Instance.TargetSelection.GetAllTargetsTransforms(sourceEntity.transform.position, settings.SearchTargetRange, GetEnemyLayer());
			SupportedController yagaController = YagaInput.GetCurrentYagaController(playerController);
			// Keyboard players get no snapping; their aim, target and facing are left untouched
			// here.
			if (yagaController == SupportedController.Keyboard)
			{
				return;
			}
			if (this.inputData.UserInputDetected)
			{
				this.aimingDirection = this.movementData.InputDirection;

				Transform closestTarget = null;
				float minAngle = float.MaxValue;

				foreach (var targetTransform in allTargets)
				{
					if (targetTransform == null)
						continue;
					
					ObstacleBreakable breakable = targetTransform.GetComponent<ObstacleBreakable>();
					if (breakable != null && breakable.WeaponVulnerability != WeaponUsed.DevWeapon)
					{
						continue;
					}
					
					Vector2 inputDir = this.movementData.InputDirection.normalized;
					Vector2 toTargetDir = (targetTransform.transform.position - this.sourceEntity.transform.position).normalized;
					float angle = Vector2.Angle(inputDir, toTargetDir);

					var gameFeelSettings = Globals.Instance.GameFeelTweakables;
					float angleSnapArea = gameFeelSettings.IvanRangedPolarSnap;
				
					// A target must lie strictly within half of IvanRangedPolarSnap of the stick
					// direction, and the smallest angle wins. Example: a snap value of 30 accepts
					// targets up to 15 degrees off.
					if (angle < minAngle && angle < angleSnapArea / 2)
					{
						closestTarget = targetTransform;
						minAngle = angle;
						this.aimingDirection = toTargetDir;
					}
				}

				// When nothing falls inside the cone, closestTarget stays null and that null is
				// passed on as the new target.
				if (closestTarget != this.state.CurrentTarget)
				{
					this.state.SetNewTarget(closestTarget);
				}
				
				this.movementData.InputDirection = this.aimingDirection;
				// Facing is recomputed from the adjusted input so the character turns toward the
				// snapped target.
				this.movementData.ComputeFacing();
			}
		}
	}
}

/*
 * Makes an effect face the way the player does by writing a facing and an input direction into its
 * own movement data every update, then recomputing the desired speed. SetPlayerMovementData
 * snapshots the player's values and applies them at once. Afterwards the effect keeps that
 * snapshot, or follows the player live when ContinuouslyUpdateFacing is set.
 */
using yaga.code.engine;
using yaga.code.game.components;
using UnityEngine;

namespace yaga.code.game.behaviours
{
	[RequireComponent(typeof(MovementData))]
	internal class VFXBehaviour : YagaBehaviour
	{
		public bool ContinuouslyUpdateFacing = false;
		
		private MovementData movementData;
		private AnimationPlayback animationPlayback;
		private MovementData playerMovementData;
		private Vector2 inputDir;
		private Vector2 facing;

		public void SetPlayerMovementData(MovementData playerMD)
		{
			this.playerMovementData = playerMD;
			inputDir = playerMovementData.InputDirection;
			facing = playerMovementData.Facing;
			
			this.UpdateVFXFacing();
			this.animationPlayback.UpdateFacing(true);
		}

		public override void GetReferences()
		{
			base.GetReferences();

			this.movementData = GetComponent<MovementData>();
			this.animationPlayback = GetComponent<AnimationPlayback>();
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			this.UpdateVFXFacing();
		}

		private void UpdateVFXFacing()
		{
			if (ContinuouslyUpdateFacing)
			{
				// This path reads playerMovementData, so SetPlayerMovementData must have run
				// first.
				this.movementData.Facing = playerMovementData.Facing;
				this.movementData.InputDirection = playerMovementData.InputDirection;
			}
			else
			{
				this.movementData.Facing = facing;
				this.movementData.InputDirection = inputDir;
			}
			
			this.movementData.ComputeDesiredSpeed();
		}
	}
}

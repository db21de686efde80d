namespace yaga.code.game.combat.moves
{
	using combat.datatypes;
	using engine;
	using game.utils;
	using UnityEngine;
	using YagaBehaviours;

	/// <summary>
	/// Marks the current target with a lock-in VFX for the length of the move and recycles it when
	/// the move ends or is canceled. If the source entity receives an Aiming combat event in the
	/// meantime, the move is replaced by "Staggered" with the "stagger" animation.
	/// </summary>
	internal class CM_Nightingale_Guided_Arrows : CombatMoveScript
	{
		public GameObject LockInVFX;
		private GameObject VFXInstance;
	
		public override void OnCombatMoveStart()
		{
			base.OnCombatMoveStart();
			// Parented to the target at zero offset so the effect follows it; CurrentTarget must
			// be set when the move starts.
			VFXInstance = LockInVFX.Spawn(state.CurrentTarget.transform, Vector2.zero);
		}

		public override void OnCombatMoveEnd()
		{
			base.OnCombatMoveEnd();
			VFXInstance.Recycle();
		}

		public override void OnCanceled()
		{
			base.OnCanceled();
			VFXInstance.Recycle();
		}
		
		public override void OnSourceEntityEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSourceEntityEvent(eventId, eventArgs);

			if (eventId == (uint)CombatEvent.Aiming)
			{
				CombatMoves combatMoves = sourceEntity.GetComponent<CombatMoves>();
				combatMoves.ExecuteCombatMove("Staggered", "stagger");
			}
		}
	}
}

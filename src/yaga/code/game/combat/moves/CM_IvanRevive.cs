/*
 * Whether the revive move is cancelled or ends normally, it tells CharacterState the revive is
 * done before the base handler runs.
 */
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
	internal class CM_IvanRevive : CombatMoveScript
	{
		public override void OnCanceled()
		{
			CharacterState charState = sourceEntity.GetComponent<CharacterState>();
			charState.OnReviveDone();

			base.OnCanceled();
		}

		public override void OnCombatMoveEnd()
		{
			CharacterState charState = sourceEntity.GetComponent<CharacterState>();
			charState.OnReviveDone();

			base.OnCombatMoveEnd();
		}
	}
}

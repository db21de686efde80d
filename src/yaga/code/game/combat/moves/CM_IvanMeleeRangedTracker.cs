/*
 * On the "RecoveryStart" event, switches to "IvanRanged" if the melee button that started this
 * move is still held and no other button was pressed since. Unlike the charged tracker, it sets no
 * ForceCancelCurrentMove or weapon.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
	internal class CM_IvanMeleeRangedTracker : CombatMoveScript
	{
		private InputData inputData;
		private uint buttonId;
		
		public override void OnCombatMoveStart()
		{
			base.OnCombatMoveStart();

			inputData = sourceEntity.GetComponent<InputData>();
			buttonId = inputData.LastButtonPressedId;
		}

		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

			if (eventName == "RecoveryStart")
			{
				if (inputData.MeleeIsPressed && buttonId == inputData.LastButtonPressedId)
				{
					var args = new IvanCombatMoveChangingEventArgs
					{
						CombatMoveAction = "Melee",
						CombatMoveName = "IvanRanged"
					};

					sourceEntity.PostSelfEvent(YagaEvents.IvanCombatMoveChanging, args);
				}
			}
		}
	}
}

/*
 * Watches a melee move for the animation event named by TrackedAnimationEvent. If the melee button
 * that started the move is still held and no other button has been pressed since, it asks the
 * entity to switch to the configured charged move. The switch forces the current move to cancel
 * and carries over this move's weapon.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
	internal class CM_IvanMeleeChargedTracker : CombatMoveScript
	{
		[Strings.YagaProperty("yaga.code.game.Strings+AnimationEvents.Values")]
		public string TrackedAnimationEvent;

		[Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
		public string ChargedCombatMove;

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

			if (eventName != TrackedAnimationEvent) return;

			// MeleeIsPressed alone is not enough: a different press since the start changes
			// LastButtonPressedId and blocks the switch.
			if (inputData.MeleeIsPressed && buttonId == inputData.LastButtonPressedId)
			{
				var args = new IvanCombatMoveChangingEventArgs
				{
					CombatMoveAction = "Melee",
					CombatMoveName = ChargedCombatMove,
					ForceCancelCurrentMove = true,
					CurrentMoveWeapon = instanceData.weapon
				};

				sourceEntity.PostSelfEvent(YagaEvents.IvanCombatMoveChanging, args);
			}
		}
	}
}

/*
 * Switches to "IvanRangedCharged" once the melee button that started the move has been held
 * through TimeUntilCharge of game time. Counting starts when "ranged_loop" starts; before that,
 * elapsedTime is -1 and nothing counts. While released, or after another press, updates return
 * early and the count pauses without resetting. The check runs before the increment: with 0.5
 * needed and 0.2 per update, the counts are 0, 0.2, 0.4 and 0.6, so the switch is posted on the
 * fourth update.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
	internal class CM_IvanRangedChargedTracker : CombatMoveScript
	{
		public float TimeUntilCharge;

		private float elapsedTime;
		private uint buttonId;
		private InputData inputData;

		public override void OnCombatMoveStart()
		{
			base.OnCombatMoveStart();

			elapsedTime = -1;

			inputData = sourceEntity.GetComponent<InputData>();
			buttonId = inputData.LastButtonPressedId;
		}

		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

			if (animationName == "ranged_loop" && eventName == "Start")
			{
				elapsedTime = 0;
			}
		}

		public override void OnUpdate()
		{
			base.OnUpdate();

			bool isPressed = inputData.MeleeIsPressed;
			if (elapsedTime < 0 || !isPressed || (isPressed && inputData.LastButtonPressedId != buttonId))
			{
				return;
			}

			if (elapsedTime >= TimeUntilCharge)
			{
				StartChargedRanged();
			}

			elapsedTime += YagaTime.GetElapsedGameTime(sourceEntity);
		}

		private void StartChargedRanged()
		{
			var args = new IvanCombatMoveChangingEventArgs
			{
				CombatMoveAction = "Melee",
				CombatMoveName = "IvanRangedCharged",
				ForceCancelCurrentMove = true
			};

			sourceEntity.PostSelfEvent(YagaEvents.IvanCombatMoveChanging, args);
		}
	}
}

/*
 * When its entity is interacted with, shows a prompt hint to the interacting player using
 * UIAction, Usage, PrefixKey and HintKey.
 */
using FMODUnity;
using yaga.code.engine;
using yaga.code.game.components;
using yaga.code.game.scriptableobjects.datatypes;
using yaga.code.game.utils;
using static yaga.code.game.Strings;
using global;

namespace yaga.code.game.behaviours
{
	public class HintTrigger : YagaBehaviour
	{
		[YagaProperty("yaga.code.game.Strings+UIInteractionsSet.Values")]
		public string UIAction;
		public PromptUsage Usage;
		[YagaProperty("yaga.code.game.Strings+UIInteractionsSet.Values")]
		public string NintendoSwitchUIAction;
		public PromptUsage NintendoSwitchUsage;
		public string PrefixKey;
		public string HintKey;

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);
			switch (eventId)
			{
				case (uint)CommonEventTypes.InteractedWith:
					PlayerTrigger(eventArgs);
					break;
				default:
					break;
			}
		}

		void PlayerTrigger(YagaEventArgs eventArgs)
		{
			// Expects InteractedWith to carry InteractedWithEventArgs whose source entity holds a
			// PlayerController. That controller is the target ShowPromptHint receives.
			var sourceEvent = eventArgs as InteractedWithEventArgs;
            var playerController = sourceEvent.SourceEntity.GetComponent<PlayerController>();

			YagaEventsHelper.ShowPromptHint(playerController, UIAction, Usage, PrefixKey, HintKey);
		}
	}
}

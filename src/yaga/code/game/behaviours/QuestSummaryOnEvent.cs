/*
 * Sets the quest summary when the configured event reaches this entity and all Checks pass. Unlike
 * QuestSummaryOnCombatEnd, it always overwrites and never ends the quest.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
	public class QuestSummaryOnEvent : YagaBehaviour
	{
		public string QuestId;
		public string SummaryId;
		public YagaEventsEnum Event;

		//optional condition
		[Header("Any conditions?")]
		public List<Check> Checks;


		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);
			if (eventId == (uint)Event)
			{
				if (!Check.EvaluateAll(Checks))
					return;

				YagaGame.CurrentGame.Narrative.SetQuestSummary(QuestId, SummaryId);
			}
		}
	}
}

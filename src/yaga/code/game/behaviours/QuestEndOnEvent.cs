/*
 * Ends quest QuestId when the configured event reaches this entity and every Check in Checks
 * passes. The event is compared by casting the enum to uint, so enum values must equal the
 * gameplay event ids.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
	public class QuestEndOnEvent : YagaBehaviour
	{
		public string QuestId;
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

				YagaGame.CurrentGame.Narrative.EndQuest(QuestId);
			}
		}
	}
}

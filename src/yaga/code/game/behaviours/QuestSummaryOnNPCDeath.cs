using UnityEngine;
using yaga.code.engine;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
	/// <summary>
	/// Writes the quest summary on this NPC's death, and may also end the quest.
	/// </summary>
	public class QuestSummaryOnNPCDeath : YagaBehaviour
	{
		public string QuestId;
		public string SummaryId;
		public bool SetQuestEnd;

		/// <summary>
		/// Called when a message is broadcast to the parent entity.
		/// </summary>
		/// <param name="eventId">ID of the Event executed.</param>
		/// <param name="eventArgs">Container of the event's payload - null if event has no args or the payload did not carry over.</param>
		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs) {
			base.OnSelfEvent(eventId, eventArgs);
			if (eventId == GameplayEvents.NPCDeath) {
				YagaGame.CurrentGame.Narrative.SetQuestSummary(QuestId, SummaryId);
				if (SetQuestEnd) {
					YagaGame.CurrentGame.Narrative.EndQuest(QuestId);
				}
			}
		}
	}
}

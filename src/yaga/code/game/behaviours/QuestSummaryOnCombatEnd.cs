/*
 * When its CombatEncounter entity receives EndEncounter, sets the quest summary and can also end
 * the quest. With OverwriteExistingSummary off, the summary is written only if the quest has none
 * yet. SetQuestEnd acts whether or not the summary was written.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.map_generation;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
	[RequireComponent(typeof(CombatEncounter))]
	public class QuestSummaryOnCombatEnd : YagaBehaviour
	{
		public string QuestId;
		public string SummaryId;
		public bool SetQuestEnd;
		public bool OverwriteExistingSummary = true;
		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs) {
			base.OnSelfEvent(eventId, eventArgs);
			if(eventId == GameplayEvents.EndEncounter) {
				// The second operand is read only when overwriting is off: an existing summary "a"
				// is then kept, while an empty one is replaced.
				if(OverwriteExistingSummary || 
					(!OverwriteExistingSummary && string.IsNullOrEmpty(YagaGame.CurrentGame.Narrative.GetQuestState(QuestId).SummaryId))
					) {

					YagaGame.CurrentGame.Narrative.SetQuestSummary(QuestId, SummaryId);
				}
				if (SetQuestEnd)
				{
					YagaGame.CurrentGame.Narrative.EndQuest(QuestId);
				}
			}
		}
	}
}

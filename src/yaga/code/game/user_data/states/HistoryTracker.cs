using System.Collections.Generic;
using yaga.code.game.user_data.data;

namespace yaga.code.game.user_data.states
{
    /// <summary>
    /// Records what the current game has already used, in its saved history.
    /// </summary>
    public class HistoryTracker
    {
        private HistoryData data;

        public HistoryTracker(HistoryData data)
        {
            this.data = data;
        }

        /// <summary>
        /// A level quest is recorded once; later records of the same quest are ignored.
        /// </summary>
        public void RecordLevelQuest(string levelQuestId, string chapterId)
        {
            if (data.LevelQuestHistory.Exists(x => x.LevelQuestId == levelQuestId))
            {
                return;
            }

            data.LevelQuestHistory.Add(new LevelQuestHistoryData(levelQuestId, chapterId));
        }
    }
}

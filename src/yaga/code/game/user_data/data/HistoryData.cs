/*
 * Serializable history of which level quest was used in which chapter, plus the ids of items
 * already seen; both lists start empty.
 */
using System.Collections.Generic;
using yaga.code.game.scriptableobjects;

namespace yaga.code.game.user_data.data
{
    [System.Serializable]
    public class LevelQuestHistoryData
    {
        public string LevelQuestId;
        public string UsedInChapter;

        public LevelQuestHistoryData(string levelQuestId, string chapterId)
        {
            LevelQuestId = levelQuestId;
            UsedInChapter = chapterId;
        }
    }

    [System.Serializable]
    public class HistoryData
    {
        public List<LevelQuestHistoryData> LevelQuestHistory;
        public List<string> SeenItems;

        public HistoryData()
        {
            LevelQuestHistory = new();
            SeenItems = new List<string>();
        }
    }
}

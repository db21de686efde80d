/*
 * Serializable story progress: story id, active quest id, chapter icon id, the states of active
 * quests and a random seed. InitStoryId sets the story and derives its icon id; GetQuestState
 * looks up a quest by id.
 */
using System;
using System.Collections.Generic;

namespace yaga.code.game.user_data.data
{
    [System.Serializable]
    public class NarrativeData
    {
        public string storyId;
        public string mainQuestId; // deprecated
        public string currentActiveQuestId;
        public string activeChapterIconId;
        public List<QuestState> activeQuests;

        /// <summary>
        /// Used to seed level quest selection.
        /// </summary>
        public int RandomSeed;
        
        public NarrativeData()
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            RandomSeed = 0;
            mainQuestId = null;
            currentActiveQuestId = null;
            activeQuests = new List<QuestState>();
            
            InitStoryId("story_ivan");
        }

        /// <summary>
        /// Null or empty input leaves both fields unchanged. For example, "story_ivan" gives the
        /// icon id "icon_story_ivan".
        /// </summary>
        public void InitStoryId(string storyId)
        {
            if (storyId == null || storyId == string.Empty)
            {
                return;
            }

            this.storyId = storyId;
            activeChapterIconId = $"icon_{storyId}";
        }

        public QuestState GetQuestState(string questId)
        {
            if (activeQuests == null)
            {
                return null;
            }

            // Matching ignores case; the result is null when no quest matches.
            var quest = activeQuests.Find(x => string.Compare(x.QuestId, questId, true) == 0);
            return quest;
        }
    }
}

/*
 * Top-level story asset listing the main quest, side quests and challenge quests, with lookups by
 * id and localized name and description keys taken from the asset name.
 */
using System.Collections.Generic;
using ralbevel.code.common;
using UnityEngine;
using yaga.code.game.scriptable_objects.narrative;

namespace yaga.code.game.scriptable_objects.narrative {
    public class StoryData : ScriptableObject {
        public Sprite StoryThumbnail;

        public QuestDefinition MainQuest;
        public List<QuestDefinition> Quests;
        public List<QuestDefinition> ChallengeQuests;

        public QuestDefinition GetQuest(string questId) {
            // The main quest is checked first; only Quests is searched after it, so challenge
            // quests are not found here.
            if(questId == MainQuest.Id)
                return MainQuest;

            return Quests.Find(q => q != null && q.Id == questId);
        }

        /// <summary>
        /// Searches the main quest, then Quests, then ChallengeQuests. Quest ids are lower-case
        /// asset names, while chapter ids are asset names as typed.
        /// </summary>
        public ChapterDefinition GetChapter(string questId, string chapterId) {
            if(questId == MainQuest.Id)
                return MainQuest.Chapters.Find(c => c != null && c.Id == chapterId);
            if(questId != null) {
                var quest = Quests.Find(q => q != null && q.Id == questId);
                // A quest found in Quests returns its result even when no chapter matches, so
                // ChallengeQuests is then not tried.
                if(quest != null)
                    return quest.Chapters.Find(c => c.Id == chapterId);

                quest = ChallengeQuests.Find(q => q.Id == questId);
                if(quest != null)
                    return quest.Chapters.Find(c => c.Id == chapterId);
            }

            return null;
        }

        /// <summary>
        /// Keys are the asset name plus ".name" or ".desc".
        /// </summary>
        public string GetDisplayName() { return LocalizedStrings.GetString(this.name + ".name"); }
        public string GetDescription() { return LocalizedStrings.GetString(this.name + ".desc"); }

        public string Id { get { return this.name; } }
    }
}

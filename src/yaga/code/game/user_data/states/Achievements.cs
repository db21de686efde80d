using System.Collections.Generic;
using yaga.code.game.scriptableobjects;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

namespace yaga.code.game.user_data.states
{
    /// <summary>
    /// Awarded achievements are shared by every save slot; the counters that lead to them belong
    /// to the current game.
    /// </summary>
    public class Achievements
    {
        private AchievementsData data;
        private List<string> awardedAchievementIds;

        public Achievements(AchievementsData data, List<string> awardedAchievementIds)
        {
            this.data = data;
            this.awardedAchievementIds = awardedAchievementIds;
        }

        /// <summary>
        /// An achievement is awarded once, and kept in the global data at once; awarding it again
        /// does nothing.
        /// </summary>
        public void AwardAchievement(string achievementId)
        {
            if (!AchievementWasAwarded(achievementId))
            {
                awardedAchievementIds.Add(achievementId);
                YagaGame.MetaData.GameSaves.SaveGlobalData();
            }
        }

        public bool AchievementWasAwarded(string achievementId)
        {
            return awardedAchievementIds.Contains(achievementId);
        }

        /// <summary>
        /// A personality's achievement is awarded once it becomes the dominant one.
        /// </summary>
        public void PersonalityCheck(string personalityId, int score, Reputation reputation)
        {
            PersonalityData dominant = reputation.GetDominantPersonalityData();
            if (dominant != null && dominant.Id == personalityId)
            {
                AwardAchievement("achievement.personality_" + personalityId);
            }
        }

        public void ThrowEnemy()
        {
            data.bearclawThrownEnemies++;
        }

        public void PullEnemy()
        {
            data.chainforkPulledEnemies++;
        }

        public void KillChicken()
        {
            data.killedChickens++;
        }

        public void ToolCrafted(string toolId)
        {
            data.hasCraftedTools = true;
        }

        /// <summary>
        /// Takes the purse changes, which are negative when spending, and counts what was spent.
        /// </summary>
        public void SpendCurrency(int goldDelta, int bodyPartsDelta)
        {
            data.spentGold -= goldDelta;
            data.spendBodyParts -= bodyPartsDelta;
        }
    }
}

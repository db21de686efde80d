/*
 * Serializable per-save achievement progress: altars attacked, characters flirted with, tool
 * crafting, enemies thrown or pulled, chickens killed, and gold or body parts spent.
 */
using System;
using System.Collections.Generic;

using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;

namespace yaga.code.game.user_data.data
{
    /// <summary>
    /// If adding save data that represents later achievements,
    /// setup share data in ProgressionEvaluator.CalculateUnlockedAchievements
    /// </summary>
    [Serializable]
    public class AchievementsData
    {
        public List<string> AttackedAltars;
        public List<string> FlirtedWith;
        public bool hasCraftedTools;
        public int bearclawThrownEnemies;
        public int chainforkPulledEnemies;
        public int killedChickens;
        public int spentGold;
        public int spendBodyParts;

        /// <summary>
        /// spentGold and spendBodyParts are not assigned here, but as int fields they still start
        /// at zero.
        /// </summary>
        public AchievementsData()
        {
            AttackedAltars = new();
            FlirtedWith = new();
            hasCraftedTools = false;
            bearclawThrownEnemies = 0;
            chainforkPulledEnemies = 0;
            killedChickens = 0;
        }
    }
}

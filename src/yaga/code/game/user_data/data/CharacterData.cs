/*
 * Serializable character state for a save. StatsData holds the bonus stats, bad luck and
 * experience, beside inventory, reputation and charms, all freshly created by the constructor.
 * GetTopPersonalityId ranks reputation scores with ReputationEntry.CompareTo and returns the
 * winner's Id, or DEFAULT_VALUE when there are none.
 */
using System;

namespace yaga.code.game.user_data.data
{
    [Serializable]
    public class StatsData
    {
        public int BodyBonus;
        public int MindBonus;
        public int FateBonus;
        public float BadLuck;

        public float Experience;

        public StatsData()
        {
            BodyBonus = 0;
            MindBonus = 0;
            FateBonus = 0;
            BadLuck = 0;
            Experience = 0;
        }
    }

    [Serializable]
    public class CharacterData
    {
        public StatsData Stats;
        public InventoryData Inventory;
        public ReputationData Reputation;
        public CharmsData Charms;

        public CharacterData()
        {
            Stats = new StatsData();
            Reputation = new ReputationData();
            Inventory = new InventoryData();
            Charms = new CharmsData();
        }

        /// <summary>
        /// A linear max search where an entry replaces the current top only if it compares strictly
        /// greater. A neutral entry loses to any non-neutral one, so neutral is returned only when
        /// every entry is neutral or the list is empty.
        /// </summary>
        public string GetTopPersonalityId()
        {
            ReputationEntry topReputation = null;
            if (Reputation.ReputationScores == null || Reputation.ReputationScores.Count == 0)
            {
                return SaveSlotSummaryData.DEFAULT_VALUE;
            }

            topReputation = Reputation.ReputationScores[0];
            for (int i = 1; i < Reputation.ReputationScores.Count; i++)
            {
                ReputationEntry rep = Reputation.ReputationScores[i];
                int compareResult = rep.CompareTo(topReputation);
                if (compareResult > 0)
                {
                    topReputation = rep;
                }
            }

            return topReputation != null ? topReputation.Id : SaveSlotSummaryData.DEFAULT_VALUE;
        }
    }
}

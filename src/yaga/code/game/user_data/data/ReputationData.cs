using System;
using System.Collections.Generic;

namespace yaga.code.game.user_data.data
{
    [Serializable]
    public class ReputationEntry : IComparable<ReputationEntry>
    {
        public string Id;
        public int Value;
        /// <summary>
        /// If two reputation entries are equally high, the one with the higher UpdateTick wins.
        /// ReputationData.Tick is incremented for EVERY event, not just ones that change reputation.
        /// </summary>
        public int UpdateTick;

        /// <summary>
        /// Order: null &lt; DEFAULT_VALUE &lt; everything else by Value, then UpdateTick. Only
        /// after those does the id count, in reverse alphabetical order, so an id earlier in the
        /// alphabet ranks higher.
        /// </summary>
        public int CompareTo(ReputationEntry obj)
        {
            if (obj == null)
            {
                return +1;
            }

            // When both ids are DEFAULT_VALUE this returns +1 either way, so the comparison is not
            // symmetric for them.
            if (obj.Id == SaveSlotSummaryData.DEFAULT_VALUE)
            {
                return +1;
            }

            if (Id == SaveSlotSummaryData.DEFAULT_VALUE)
            {
                return -1;
            }

            int valueComparison = Value.CompareTo(obj.Value);
            if (valueComparison != 0)
            {
                return valueComparison;
            }

            // reputation values are equal, so compare update tick
            int tickComparison = UpdateTick.CompareTo(obj.UpdateTick);
            if (tickComparison != 0)
            {
                return tickComparison;
            }

            // tick comparison doesn't work if reputations were never updated, sort alphabetically
            return -Id.CompareTo(obj.Id);
        }
    }

    [Serializable]
    public class ReputationData
    {
        public List<ReputationEntry> ReputationScores;
        // ticks upon every event, regardless of reputation change
        public int Tick;

        public ReputationData()
        {
            ReputationScores = new List<ReputationEntry>();
            Tick = 0;
        }

        /// <summary>
        /// Returns null when there are no entries, unlike CharacterData.GetTopPersonalityId, which
        /// returns DEFAULT_VALUE.
        /// </summary>
        public ReputationEntry GetTopReputation()
        {
            ReputationEntry topReputation = null;
            if (ReputationScores == null || ReputationScores.Count == 0)
            {
                return null;
            }

            topReputation = ReputationScores[0];
            for (int i = 1; i < ReputationScores.Count; i++)
            {
                ReputationEntry rep = ReputationScores[i];
                int compareResult = rep.CompareTo(topReputation);
                if (compareResult > 0)
                {
                    topReputation = rep;
                }
            }

            return topReputation;
        }
    }
}

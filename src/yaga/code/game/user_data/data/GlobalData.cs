/*
 * Serializable data shared across all save slots: slot summaries, the active slot index, global
 * id-value flags and awarded achievement ids. GlobalFlag prints as "id == value".
 */
using System.Collections.Generic;

namespace yaga.code.game.user_data.data
{
    [System.Serializable]
    public class GlobalFlag
    {
        public string Id;
        public string Value;

        public GlobalFlag(string id, string value)
        {
            Id = id;
            Value = value;
        }

        public override string ToString()
        {
            return $"{Id} == {Value}";
        }
    }

    [System.Serializable]
    public class GlobalData
    {
        public List<SaveSlotSummaryData> SaveSlotSummaries;
        public int ActiveSlotIndex;
        public List<GlobalFlag> Flags;
        public List<string> AwardedAchievementIds;

        public GlobalData()
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            SaveSlotSummaries = new List<SaveSlotSummaryData>();
            // -1 means no slot is active yet, since list indices start at 0.
            ActiveSlotIndex = -1;
            Flags = new List<GlobalFlag>();
            AwardedAchievementIds = new List<string>();
        }
    }
}

/*
 * Root serializable container for one save slot, grouping character data, personality history,
 * achievements, narrative, history, world flags and timing. The constructor assigns every section
 * a fresh default, so a new save has no null sections, and wasMissingOrCorrupt starts false.
 */
using System;
using System.Collections.Generic;

namespace yaga.code.game.user_data.data
{
    [Serializable]
    public class GameSaveData
    {
        public CharacterData CharacterData;
        public List<PersonalityEventScore> PersonalityHistory;
        public AchievementsData AchievementsData;
        public NarrativeData NarrativeData;
        public HistoryData HistoryData;
        public List<WorldFlag> WorldFlags;
        public TimingData TimingData;
        
        public bool wasMissingOrCorrupt;

        public GameSaveData()
        {
            SetDefaults();
        }

        private void SetDefaults()
        {
            CharacterData = new CharacterData();
            PersonalityHistory = new List<PersonalityEventScore>();
            AchievementsData = new AchievementsData();
            HistoryData = new HistoryData();
            NarrativeData = new NarrativeData();
            WorldFlags = new List<WorldFlag>();
            // Total play time starts at zero, and the last played date is the local time at
            // construction.
            TimingData = new TimingData()
            {
                TotalGameTime = new TimeSpan(0),
                LastPlayedDate = DateTime.Now
            };

            wasMissingOrCorrupt = false;
        }
    }
}

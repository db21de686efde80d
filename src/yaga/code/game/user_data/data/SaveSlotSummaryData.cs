/*
 * Serializable summary of one save slot for display: story, chapter icon, personality, timing and
 * save file name. New summaries default to the neutral personality, a last played date of now, and
 * a file name "saveslot_" plus a fresh GUID plus ".dat", so each summary points to its own file.
 */
using System;

namespace yaga.code.game.user_data.data
{
    [Serializable]
    public class SaveSlotSummaryData
    {
	    /// <summary>
	    /// For displaying missing or broken save data's icon and towns.
	    /// </summary>
        public const string DEFAULT_VALUE = "neutral";
        
        public string StoryId;
        public string ChapterIconId;
        public string PersonalityId;
        public TimingData GameTimeInfo;
        public string SavePath;

        public SaveSlotSummaryData()
        {
            SetDefault();
        }

        private void SetDefault()
        {
            PersonalityId = DEFAULT_VALUE;
            SavePath = $"saveslot_{Guid.NewGuid()}.dat";
            GameTimeInfo = new TimingData()
            {
                LastPlayedDate = DateTime.Now,
            };
        }
    }
}

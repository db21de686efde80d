using System;
using System.Collections.Generic;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

namespace yaga.code.game.user_data.states
{
    /// <summary>
    /// The save slots. The global data lists their summaries, in slot order, and which one is
    /// active; each slot's game is the file named by its summary's SavePath.
    /// </summary>
    public class GameSaves
    {
        internal const string GlobalDataFile = "global.dat";

        private GlobalData data;

        public GameSaves(GlobalData data)
        {
            this.data = data;
        }

        /// <summary>
        /// -1 while no slot is active.
        /// </summary>
        public int ActiveSaveSlotIndex => data.ActiveSlotIndex;

        public List<SaveSlotSummaryData> GetSaveSlotsSummaries()
        {
            return data.SaveSlotSummaries;
        }

        /// <summary>
        /// Makes the active slot's game the current one. A slot file that is missing or unreadable
        /// gives a new game on the slot's story, marked as missing or corrupt; with no active slot
        /// the current game is a new one that is not saved.
        /// </summary>
        internal void LoadCurrentGame()
        {
            if (data.ActiveSlotIndex < 0)
            {
                YagaGame.CurrentGame = NewGame(null);
                return;
            }

            SaveSlotSummaryData summary = data.SaveSlotSummaries[data.ActiveSlotIndex];
            GameSaveData saveData = MetaData.ReadFile<GameSaveData>(summary.SavePath, out _);
            if (saveData == null)
            {
                saveData = new GameSaveData();
                saveData.NarrativeData.InitStoryId(summary.StoryId);
                saveData.wasMissingOrCorrupt = true;
            }

            YagaGame.CurrentGame = new YagaGame(saveData, data.AwardedAchievementIds);
        }

        public void SelectActiveGameSlot(int slotIndex)
        {
            data.ActiveSlotIndex = slotIndex;
            LoadCurrentGame();
            SaveGlobalData();
        }

        /// <summary>
        /// Adds a slot after the used ones with a new game on the given story, makes it the
        /// active one and writes it.
        /// </summary>
        public void InitSaveSlot(string storyId)
        {
            data.SaveSlotSummaries.Add(new SaveSlotSummaryData { StoryId = storyId });
            data.ActiveSlotIndex = data.SaveSlotSummaries.Count - 1;
            YagaGame.CurrentGame = NewGame(storyId);
            SaveCurrentGame(true);
        }

        /// <summary>
        /// Removes the slot and its file; the slots after it move down one place. The callback
        /// tells whether there was such a slot.
        /// </summary>
        public void DeleteSaveFromSlot(int slotIndex, Action<bool> callback)
        {
            if (slotIndex < 0 || slotIndex >= data.SaveSlotSummaries.Count)
            {
                callback(false);
                return;
            }

            MetaData.DeleteFile(data.SaveSlotSummaries[slotIndex].SavePath);
            data.SaveSlotSummaries.RemoveAt(slotIndex);
            if (data.ActiveSlotIndex == slotIndex)
            {
                data.ActiveSlotIndex = -1;
            }
            else if (data.ActiveSlotIndex > slotIndex)
            {
                data.ActiveSlotIndex--;
            }

            SaveGlobalData();
            callback(true);
        }

        /// <summary>
        /// Starts the active slot over with a new game on the same story.
        /// </summary>
        public void ResetCurrentGame()
        {
            YagaGame.CurrentGame = NewGame(YagaGame.CurrentGame.Narrative.CurrentStoryId);
            SaveCurrentGame(true);
        }

        /// <summary>
        /// Saving is enabled while a slot is active and its game was read without faults.
        /// </summary>
        public bool GetCurrentGameSaveEnabled()
        {
            return data.ActiveSlotIndex >= 0 && !YagaGame.CurrentGame.WasMissingOrCorrupt;
        }

        /// <summary>
        /// Writes the current game to the active slot's file and updates the slot's summary, when
        /// saving is enabled or forced. With no active slot nothing is written.
        /// </summary>
        public void SaveCurrentGame(bool force)
        {
            if (data.ActiveSlotIndex < 0 || (!GetCurrentGameSaveEnabled() && !force))
            {
                return;
            }

            GameSaveData saveData = YagaGame.CurrentGame.GetDataToSave();
            SaveSlotSummaryData summary = data.SaveSlotSummaries[data.ActiveSlotIndex];
            summary.StoryId = saveData.NarrativeData.storyId;
            summary.ChapterIconId = saveData.NarrativeData.activeChapterIconId;
            summary.PersonalityId = saveData.CharacterData.GetTopPersonalityId();
            summary.GameTimeInfo = new TimingData
            {
                TotalGameTime = saveData.TimingData.TotalGameTime,
                LastPlayedDate = saveData.TimingData.LastPlayedDate
            };

            MetaData.WriteFile(summary.SavePath, saveData);
            SaveGlobalData();
        }

        internal void SaveGlobalData()
        {
            MetaData.WriteFile(GlobalDataFile, data);
        }

        /// <summary>
        /// A null story keeps the new game's default story.
        /// </summary>
        private YagaGame NewGame(string storyId)
        {
            var saveData = new GameSaveData();
            saveData.NarrativeData.InitStoryId(storyId);
            return new YagaGame(saveData, data.AwardedAchievementIds);
        }
    }
}

/*
 * Keeps the player's quest progress on a shared NarrativeData record: the main and active quest
 * ids, one QuestState per quest, and string flags held on each quest. Every write that names a
 * quest runs through UpdateQuestChapterState. That method creates the QuestState the first time an
 * id is seen, overwrites its quest and chapter states, and records chapter-named flags. Quest and
 * flag ids are lowercased before they are stored or looked up, so callers may pass any casing. The
 * two condition checkers near the end compare stored flags against designer-supplied values
 * without regard to case.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

namespace yaga.code.game.user_data.states
{
    public class Narrative
    {
        /// <summary>
        /// Backing record owned by the caller; every property and method here reads or writes it
        /// directly, so changes are visible to anything else holding the same NarrativeData.
        /// </summary>
        private NarrativeData data;

        public Narrative(NarrativeData data)
        {
            this.data = data;
        }

        public string CurrentStoryId
        {
            get { return data.storyId; }
        }

        /// <summary>
        /// Null when no quest has been made active yet or the stored id has no QuestState.
        /// </summary>
        public QuestState CurrentActiveQuestState
        {
            get { return this.data.GetQuestState(this.data.currentActiveQuestId); }
        }

        public QuestState MainQuestState
        {
            get { return this.data.GetQuestState(this.data.mainQuestId); }
        }

        public ReadOnlyCollection<QuestState> GetActiveQuests()
        {
            return this.data.activeQuests.AsReadOnly();
        }

        public QuestState GetQuestState(string questId)
        {
            return this.data.GetQuestState(questId);
        }

        /// <summary>
        /// A null quest or chapter id leaves everything unchanged.
        /// </summary>
        public void InitMainStory(string questId, string chapterId, string iconId)
        {
            if (questId == null)
                return;

            if (chapterId == null)
                return;

            questId = questId.ToLowerInvariant();
            chapterId = chapterId.ToLowerInvariant();

            // Stored lowercased so ResumeDataAvailable and MainQuestState find the same record
            // that UpdateActiveChapter creates below.
            this.data.mainQuestId = questId;

            UpdateActiveChapter(questId, chapterId, ProgressState.InProgress, iconId);
        }

        /// <summary>
        /// The quest is marked in progress with no current chapter. Passing a null chapter id means
        /// no chapter flag is written.
        /// </summary>
        public void StartQuest(string questId)
        {
            UpdateQuestChapterState(questId, ProgressState.InProgress, null, ProgressState.Uninitialized);
            // The notification is skipped when Globals.Instance tests false, but the quest state
            // has already changed by then.
            if (Globals.Instance)
            {
                Globals.Instance.GameActions.ShowQuestNotification(questId, "Notification.QuestStart");
            }
        }

        public void EndQuest(string questId)
        {
            // A finished chapter state records a null LastFinishedChapterId. SetQuestFlag returns
            // early on a null flag id, so no "finished" flag is added here.
            UpdateQuestChapterState(questId, ProgressState.Finished, null, ProgressState.Finished);
            if (Globals.Instance)
            {
                Globals.Instance.GameActions.ShowQuestNotification(questId, "Notification.QuestEnd");
            }
        }

        public void UpdateQuestChapter(string questId, string chapterId, ProgressState chapterState)
        {
            UpdateQuestChapterState(questId, ProgressState.InProgress, chapterId, chapterState);
        }

        /// <summary>
        /// The quest state and all three chapter fields are overwritten on every call, so a null
        /// chapterId clears the current chapter rather than keeping it.
        /// </summary>
        private void UpdateQuestChapterState(string questId, ProgressState questState, string chapterId, ProgressState chapterState)
        {
            if (questId == null)
                return;

            questId = questId.ToLowerInvariant();

            var quest = this.data.GetQuestState(questId);
            // The first mention of an id creates its record. The record must exist before
            // SetQuestFlag below, or SetQuestFlag would create it again through this method.
            if (quest == null) 
            {
                quest = new QuestState { QuestId = questId };
                this.data.activeQuests.Add(quest);
            }

            quest.CurrentQuestState = questState;
            quest.CurrentChapterId = chapterId;
            quest.CurrentChapterState = chapterState;

            if (chapterState == ProgressState.Finished)
            {
                // The chapter id doubles as a flag id; for example, finishing chapter "bridge"
                // stores flag "bridge" = "finished" on the quest.
                quest.LastFinishedChapterId = chapterId;
                SetQuestFlag(questId, chapterId, "finished");
            }

            if (chapterState == ProgressState.InProgress)
            {
                // SetQuestFlag lowercases the value, so the stored flag reads "inprogress".
                SetQuestFlag(questId, chapterId, "InProgress");
            }
        }

        /// <summary>
        /// With no active quest this reports finished, so callers waiting for the chapter to end
        /// are not blocked.
        /// </summary>
        public bool IsActiveChapterFinished()
        {
            var currentQuestState = this.CurrentActiveQuestState;
            if (currentQuestState == null)
                return true;

            return currentQuestState.CurrentChapterState == ProgressState.Finished;
        }

        /// <summary>
        /// The quest id is stored as given. Only InitMainStory lowercases it before calling here.
        /// </summary>
        public void UpdateActiveChapter(string questId, string chapterId, ProgressState chapterState, string chapterIconId)
        {
            this.data.currentActiveQuestId = questId;

            //NOTE some events call StartMainQuest with a chapterIconId of "icon_none",
            //which used to cause the map to reset to showing all the possibilities.
            //and one event with a chapterIconId of "village" means that the player is finally stepping off the train cushion in the Crows' Camp,
            //which results in the map being blank until the player leaves the Camp.
            if (!string.IsNullOrEmpty(chapterIconId)  && chapterIconId != "icon_none" && chapterIconId != "village")
            {
                // The map icon is only replaced by a real, non-excluded id. An empty or excluded
                // id keeps the previous icon.
                this.data.activeChapterIconId = chapterIconId;
            }

            UpdateQuestChapter(questId, chapterId, chapterState);
        }

        public void ActiveChapterEnd()
        {
            // Reads the active quest twice. An active quest must exist before this is called.
            var questId = this.CurrentActiveQuestState.QuestId;
            var chapterId = this.CurrentActiveQuestState.CurrentChapterId;
            
            // The chapter is marked finished before the world flags below are reset.
            UpdateQuestChapter(questId, chapterId, ProgressState.Finished);

            YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("give_bread", "true");
            YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("CampCrowPaidNow", "no");
            YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("refresh_merchant", "true");
        }

        /// <summary>
        /// Changes only the chapter state; the active quest's current chapter id is reused as it
        /// stands.
        /// </summary>
        public void UpdateActiveChapterState(ProgressState chapterState)
        {
            var activeQuest = this.CurrentActiveQuestState;

            UpdateQuestChapter(activeQuest.QuestId, activeQuest.CurrentChapterId, chapterState);
        }

        public int RandomSeed
        {
            get
            {
                return this.data.RandomSeed;
            }
            set
            {
                this.data.RandomSeed = value;
            }
        }

        /// <summary>
        /// Resuming needs both a main quest id and a stored QuestState for it; an id without a
        /// record is treated as no save.
        /// </summary>
        public bool ResumeDataAvailable()
        {
            if (string.IsNullOrEmpty(this.data.mainQuestId))
                return false;

            if (this.MainQuestState == null)
                return false;

            return true;
        }

        public void SetQuestFlag(string questId, string flagId, string flagValue = "true")
        {
            if (questId == null)
                return;

            if (flagId == null)
                return;

            questId = questId.ToLowerInvariant();
            flagId = flagId.ToLowerInvariant();
            // A null value stays null; HasFlag then reports the flag as absent even though an
            // entry exists.
            flagValue = (flagValue == null) ? null : flagValue.ToLowerInvariant();

            // Checked after lowercasing, so any casing triggers the award, and it is requested
            // again on every matching call.
            if (questId == "ivan_main_quest" && flagId == "vodnik_peace" && flagValue == "killed")
                YagaGame.CurrentGame.Achievements.AwardAchievement("achievement.vodnik_kill");

            var quest = GetQuestState(questId);

            if (quest == null)
            {
                // Creates the quest with both states Uninitialized. Chapter state Uninitialized
                // writes no flag, so this does not re-enter SetQuestFlag.
                this.UpdateQuestChapterState(questId, ProgressState.Uninitialized, null, ProgressState.Uninitialized);
                quest = GetQuestState(questId);
            }

            // Updates the existing entry in place so each flag id appears at most once per quest.
            var flag = quest.Flags.Find(x => x.FlagId == flagId);

            if (flag == null)
            {
                flag = new QuestFlag { FlagId = flagId };
                quest.Flags.Add(flag);
            }

            flag.FlagValue = flagValue;
        }

        public string GetQuestFlag(string questId, string flagId)
        {
            if (questId == null)
                return null;

            if (flagId == null)
                return null;

            questId = questId.ToLowerInvariant();
            flagId = flagId.ToLowerInvariant();

            var quest = GetQuestState(questId);

            if (quest == null)
                return null;

            if (quest.Flags == null)
                return null;

            // Null entries in the list are skipped here. A missing quest, list or flag all yield
            // null.
            var flag = quest.Flags.Find(x => x != null && x.FlagId == flagId);

            if (flag == null)
                return null;

            return flag.FlagValue;
        }

        public int GetQuestFlagAsInt(string questId, string flagId)
        {
            if (questId == null)
                return 0;

            if (flagId == null)
                return 0;

            questId = questId.ToLowerInvariant();
            flagId = flagId.ToLowerInvariant();

            var flagStringValue = GetQuestFlag(questId, flagId);

            // A missing flag counts as 0. A stored value that is not an integer makes int.Parse
            // throw a FormatException.
            int flagValue = (flagStringValue == null) ? 0 : int.Parse(flagStringValue);

            return flagValue;
        }

        /// <summary>
        /// Example: stored "2" with value 3 becomes "5". A missing flag starts from 0, so it
        /// becomes the value itself. The sum is written back as a string.
        /// </summary>
        public void IncrementQuestFlag(string questId, string flagId, int value = 1)
        {
            if (questId == null)
                return;

            if (flagId == null)
                return;

            questId = questId.ToLowerInvariant();
            flagId = flagId.ToLowerInvariant();

            var flag = GetQuestFlag(questId, flagId);

            int flagValue = (flag == null) ? 0 : int.Parse(flag);

            flagValue += value;

            SetQuestFlag(questId, flagId, flagValue.ToString());
        }

        public bool HasFlag(string questId, string flagId)
        {
            return (this.GetQuestFlag(questId, flagId) != null);
        }

        /// <summary>
        /// Removes only the first matching entry. SetQuestFlag keeps ids unique, so that entry is
        /// the only one.
        /// </summary>
        public void ClearFlag(string questId, string flagId)
        {
            if (questId == null)
                return;

            if (flagId == null)
                return;

            questId = questId.ToLowerInvariant();
            flagId = flagId.ToLowerInvariant();

            var quest = GetQuestState(questId);

            if (quest == null)
                return;

            var flag = quest.Flags.Find(x => x.FlagId == flagId);
            if (flag == null)
                return;

            quest.Flags.Remove(flag);
        }

        /// <summary>
        /// Clears the flags but keeps the quest record and its progress states.
        /// </summary>
        public void ClearFlags(string questId)
        {
            if (questId == null)
                return;

            questId = questId.ToLowerInvariant();

            var quest = GetQuestState(questId);

            if (quest == null)
                return;

            quest.Flags.Clear();
        }

        public void SetQuestSummary(string questId, string summaryId)
        {
            if (questId == null)
                return;

            questId = questId.ToLowerInvariant();

            var quest = GetQuestState(questId);

            if (quest == null)
            {
                // A quest first seen here is created as in progress with no chapter, unlike
                // SetQuestFlag, which creates it uninitialized.
                this.UpdateQuestChapterState(questId, ProgressState.InProgress, null, ProgressState.Uninitialized);
                quest = GetQuestState(questId);
            }

            // The summary id is stored as given, without lowercasing.
            quest.SummaryId = summaryId;
        }

        /// <summary>
        /// An empty quest id passes. Otherwise the quest must exist, and every required flag must
        /// match ignoring case. For example, required "door"="open" fails if the stored value is
        /// "closed" or if the flag is missing, because null compares unequal to "open". Any
        /// forbidden flag that matches fails the check.
        /// </summary>
        public bool ValidateQuestFlagsList(string questId, List<QuestFlag> requriedFlags, List<QuestFlag> forbiddenFlags)
        {
            if (string.IsNullOrEmpty(questId))
                return true;

            var state = GetQuestState(questId);
            if (state == null)
                return false;

            if (requriedFlags != null && requriedFlags.Count > 0)
            {
                foreach (var flag in requriedFlags)
                {
                    if (string.Compare(GetQuestFlag(questId, flag.FlagId), flag.FlagValue,System.StringComparison.InvariantCultureIgnoreCase) != 0)
                        return false;
                }
            }

            if (forbiddenFlags != null && forbiddenFlags.Count > 0)
            {
                foreach (var flag in forbiddenFlags)
                {
                    if (string.Compare(GetQuestFlag(questId, flag.FlagId), flag.FlagValue, System.StringComparison.InvariantCultureIgnoreCase) == 0)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// An empty quest id passes. A quest that has no record passes only when the condition
        /// checks "not started". Every enabled check below is AND-ed into the result.
        /// </summary>
        public bool CheckQuestConditionValid(QuestStateCondition condition)
        {
            bool isValid = true;

            if (string.IsNullOrEmpty(condition.QuestId))
                return true;

            var questState = GetQuestState(condition.QuestId);

            if (questState == null)
            {
                if (condition.CheckNotStarted)
                    return true;

                return false;
            }

            if (condition.CheckStarted)
                isValid &= (questState.CurrentQuestState != ProgressState.Uninitialized) && (questState.CurrentQuestState != ProgressState.Finished);

            if (condition.CheckNotStarted)
                isValid &= questState.CurrentQuestState == ProgressState.Uninitialized;

            if (condition.CheckChapterId)
                isValid &= (questState.CurrentChapterId == condition.ChapterId);

            if (condition.CheckChapterState)
                isValid &= (questState.CurrentChapterState == condition.ChapterState);

            // Not inverts only the flag comparison, which ignores case as the stored value is
            // lowercase.
            if (condition.CheckFlag)
                isValid &= (string.Compare(GetQuestFlag(condition.QuestId, condition.FlagId), condition.FlagValue, System.StringComparison.InvariantCultureIgnoreCase) == 0) ^ condition.Not;

            return isValid;
        }
    }
}

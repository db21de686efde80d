/*
 * Serializable quest data. QuestState holds a quest's overall and chapter progress, its flags and
 * a summary id. QuestStateCondition selects which of these to check, and QuestFlag is one id-value
 * pair. A new QuestState starts with both progress states uninitialized and no flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace yaga.code.game.user_data.data
{
    [Serializable]
    public class QuestState
    {
        public string QuestId;
        public ProgressState CurrentQuestState;
        public string CurrentChapterId;
        public ProgressState CurrentChapterState;
        public string LastFinishedChapterId;
        public List<QuestFlag> Flags;
        public string SummaryId;

        public QuestState()
        {
            Flags = new List<QuestFlag>();
            CurrentQuestState = ProgressState.Uninitialized;
            CurrentChapterState = ProgressState.Uninitialized;
        }

        /// <summary>
        /// Builds a localization key, for example QuestId "q1" with SummaryId "s2" gives
        /// "quests.q1.summary.s2". A null SummaryId leaves that last segment empty.
        /// </summary>
        public string GetSummaryStringId()
        {
            return $"quests.{QuestId}.summary.{SummaryId}";
        }

        /// <summary>
        /// Prefers the recorded last finished chapter. Failing that, the current chapter counts
        /// only once its state is Finished; otherwise the result is null.
        /// </summary>
        public string GetLastFinishedChapterId()
        {
            if (!string.IsNullOrEmpty(LastFinishedChapterId))
            {
                return LastFinishedChapterId;
            }

            if (CurrentChapterState == ProgressState.Finished)
            {
                return CurrentChapterId;
            }

            return null;
        }
    }

    [Serializable]
    public class QuestStateCondition
    {
        public string QuestId;

        [Header("Quest Start Conditions")] 
        public bool CheckStarted;
        public bool CheckNotStarted;

        [Header("Check Chapter Id")]
        public bool CheckChapterId;
        public string ChapterId;

        public bool CheckChapterState;
        public ProgressState ChapterState;

        [Header("Check Flag Value")]
        public bool CheckFlag;
        public string FlagId;
        public string FlagValue;
        public bool Not;
    }

    [Serializable]
    public class QuestFlag
    {
        public string FlagId;
        public string FlagValue;

        /// <summary>
        /// Prints as "flag == value", for example "door == open".
        /// </summary>
        public override string ToString()
        {
            return $"{FlagId} == {FlagValue}";
        }
    }
}

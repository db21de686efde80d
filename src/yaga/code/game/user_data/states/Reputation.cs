/*
 * Keeps the player's per-personality reputation scores on CharacterData. Changing a score first
 * charges bad luck for acting against the dominant personality. The new score is then clamped at
 * zero and stamped with a rising tick. Achievements and a persistent ReputationChanged event are
 * notified last.
 */
using yaga.code.engine;
using yaga.code.game.user_data.data;
using yaga.code.game.scriptableobjects;
using yaga.code.game.behaviours;
using System.Linq;
using System;
using yaga.code.game.utils;
using System.Collections.ObjectModel;

namespace yaga.code.game.user_data.states
{
    public class Reputation
    {
        private CharacterData characterData;

        public Reputation(CharacterData data)
        {
            this.characterData = data;
        }

        /// <summary>
        /// Sums all stored scores. Since ChangeReputation clamps each score at zero, the total is
        /// never negative.
        /// </summary>
        private int ComputeTotalScore()
        {
            int count = 0;
            foreach (var repu in this.characterData.Reputation.ReputationScores)
            {
                count += repu.Value;
            }
            return count;
        }

        public ReputationEntry GetReputationData(string id)
        {
            id = id.ToLowerInvariant();

            // Lowercases the id before storing. A missing entry is created with value 0 and tick
            // -1 and added to the list, so this getter also writes.
            var reputationEntry = this.characterData.Reputation.ReputationScores.Find(x => x.Id.Equals(id, System.StringComparison.InvariantCultureIgnoreCase));

            if (reputationEntry == null)
            {
                reputationEntry = new ReputationEntry { Id = id, Value = 0, UpdateTick = -1 };
                this.characterData.Reputation.ReputationScores.Add(reputationEntry);
            }

            return reputationEntry;
        }

        public void ChangeReputation(Entity target, string id, int delta)
        {
            if (target != null)
            {
                var characterStats = target.GetComponent<CharacterStats>();
                if (characterStats != null)
                {
                    // Bad luck is charged against the scores before this change is applied. Only a
                    // positive cost is passed on; a zero or negative one leaves bad luck
                    // unchanged.
                    var badLuckDelta = this.ComputeCostOfChoice(id);
                    if (badLuckDelta > 0)
                    {
                        characterStats.IncreaseBadLuck(badLuckDelta, "Undefined");
                    }
                }
            }

            var entry = GetReputationData(id);
            // Example: value 2 with delta -5 is stored as 0.
            var newScore = System.Math.Max(entry.Value + delta, 0); // No negative scores will be allowed
            entry.Value = newScore;
            // The post-increment stamps the entry with the current tick and then advances the
            // counter, so later changes get larger ticks.
            entry.UpdateTick = this.characterData.Reputation.Tick++;

            YagaGame.CurrentGame.Achievements.PersonalityCheck(id, newScore, this);
            Globals.Instance.Events.PostPersistentEvent(YagaEvents.ReputationChanged, new ReputationChangedEventArgs { Target = target, PersonalityID = id });
        }

        /// <summary>
        /// Makes sure an entry exists for each listed personality, hidden ones too when
        /// excludeHidden is false, then reorders the stored list itself. It sorts by the entries'
        /// own comparison and reverses that order.
        /// </summary>
        public ReadOnlyCollection<ReputationEntry> GetSortedReputations(bool excludeHidden = true)
        {
            foreach (var personalityEntry in Globals.Content.PersonalityLibrary.Items)
            {
                if(personalityEntry.IsHidden && excludeHidden)
                    continue;

                this.GetReputationData(personalityEntry.id);
            }

            this.characterData.Reputation.ReputationScores.Sort();
            this.characterData.Reputation.ReputationScores.Reverse();

            return this.characterData.Reputation.ReputationScores.AsReadOnly();
        }

        public PersonalityData GetDominantPersonalityData()
        {
            var reputationData = this.characterData.Reputation.GetTopReputation();

            // Falls back to the "neutral" personality when no top entry exists.
            var personalityId = (reputationData != null) ? reputationData.Id : "neutral";

            return Globals.Content.PersonalityLibrary.GetById(personalityId);
        }

        /// <summary>
        /// No cost while there is no top entry or the total is 5 or less. Example: scores 4 and 3
        /// give a total of 7, so choosing the top personality costs -3 and any other costs 5.
        /// </summary>
        public float ComputeCostOfChoice(string personalityId)
        {
            var maxScoreEntry = characterData.Reputation.GetTopReputation();

            if (maxScoreEntry == null) // hasn't chosen a side yet
                return 0;

            var totalScore = ComputeTotalScore();
            if (totalScore <= 5)
            {
                return 0;
            }

            if (maxScoreEntry.Id == personalityId) // choosing consistent actions -3 bad luck
                return -3;
            else // different path--expensive +5 bad luck
                return 5;
        }
    }
}

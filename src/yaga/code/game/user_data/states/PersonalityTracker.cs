/*
 * Keeps a running history of personality-scored events and picks perk offers from the player's
 * reputation. AddEvent accumulates a score per (personality, event) pair in a list supplied by the
 * owner. GetTop3Events and GetTopEventsDescriptions summarize that list. GetPersonalityPerksList
 * offers up to three perks: two from the top reputation, one from the second, and random ones from
 * any personality to fill the rest. Each offered perk must not be owned already, must have its
 * required perk and world flag, and must not repeat another offer.
 */
using System.Collections.Generic;
using System.Linq;
using yaga.code.game.user_data.data;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;

namespace yaga.code.game.user_data.states
{
    public class PersonalityTracker
    {
        public PersonalityTracker(List<PersonalityEventScore> personalityHistory)
        {
            // Stored by reference, so AddEvent, Reset and the sort in GetTop3Events change the
            // owner's list itself.
            this.personalityHistory = personalityHistory;
        }

        public void AddEvent(string personalityID, string eventID, int score, string summary = null)
        {
            for (int i = 0; i < this.personalityHistory.Count; i++)
            {
                // A repeat of the same personality and event adds to the existing total, and the
                // summary passed on the first call is kept.
                if (this.personalityHistory[i].PersonalityId == personalityID && this.personalityHistory[i].EventId == eventID)
                {
                    this.personalityHistory[i].TotalScore += score;
                    return;
                }
            }

            this.personalityHistory.Add(new PersonalityEventScore
            {
                PersonalityId = personalityID,
                EventId = eventID,
                TotalScore = score,
                EventDescription = summary,
            });
        }

        public void Reset()
        {
            this.personalityHistory.Clear();
        }

        public List<PersonalityEventScore> GetTop3Events()
        {
            // Sorts the shared history in place, highest total first.
            personalityHistory.Sort((x, y) => y.TotalScore.CompareTo(x.TotalScore));
            List<PersonalityEventScore> eventList = new List<PersonalityEventScore>();

            for (int i = 0; i < this.personalityHistory.Count; i++)
            {
                // At most two events per personality. Example: totals A9, A7, A5, B3 give A9, A7,
                // B3, because A5 is skipped once A has two.
                if (!PersonalityAlreadyAdded(this.personalityHistory[i].PersonalityId, eventList, 2))
                    eventList.Add(this.personalityHistory[i]);

                if (eventList.Count == 3)
                    return eventList;
            }

            return eventList;
        }

        public string GetTopEventsDescriptions()
        {
            List<PersonalityEventScore> eventList = GetTop3Events();

            string highestEventsDescription = string.Empty;
            for (int i = 0; i < eventList.Count; i++)
            {
                // Each description ends with a newline, including the last. An empty history
                // yields an empty string.
                highestEventsDescription += eventList[i].EventDescription + "\n";
            }

            return highestEventsDescription;
        }

        public List<PersonalCharmDefinition> GetPersonalityPerksList()
        {
            
            // Passes false, so hidden personalities are included in the ranking.
            var sortedReputationList = YagaGame.CurrentGame.Player.Reputation.GetSortedReputations(false).ToList();
            
            List<PersonalCharmDefinition> perksList = new List<PersonalCharmDefinition>();

            int available = sortedReputationList.Count <= 3 ? sortedReputationList.Count : 3;

            // Get 2 perks from the highest personality
            if (sortedReputationList.Count > 0)
            {
                List<PersonalCharmDefinition> firstPersonalityAvailableList = GetAvailablePerks(sortedReputationList[0].Id, perksList);
                List<PersonalCharmDefinition> firstPersonalityRandomPerks = firstPersonalityAvailableList.RandomTopX(2);
                perksList.AddRange(firstPersonalityRandomPerks);
            }

            // Get 1 perk from the second highest personality
            if (sortedReputationList.Count > 1)
            {
                List<PersonalCharmDefinition> secondPersonalityAvailableList = GetAvailablePerks(sortedReputationList[1].Id, perksList);
                var secondPersonalityRandomPerk = secondPersonalityAvailableList.RandomElement();

                if(secondPersonalityRandomPerk != null)
                    perksList.Add(secondPersonalityRandomPerk);
            }

            // Fills the offer with random perks from any personality until there are three. The
            // loop stops early once no eligible perk remains.
            while (perksList.Count < 3)
            {
                PersonalCharmDefinition perk = GetRandomPerk(perksList);
                if (perk != null)
                {
                    perksList.Add(perk);
                    continue;
                }

                break;
            }

            return perksList;
        }

        private PersonalCharmDefinition GetRandomPerk(List<PersonalCharmDefinition> excludedDefs = null)
        {
            // The current perk list is passed as excludedDefs so no perk is offered twice.
            var personalityData = Globals.Instance.PersonalitiesCharmsData.PersonalityCharms;

            // Collect all available perks from all personalities where perk isn't already acquired
            var allAvailablePerks = new List<PersonalCharmDefinition>();

            foreach (var perkSets in personalityData)
            {
                foreach (var perk in perkSets.Perks)
                {
                    if (IsPerkAvailable(perk, excludedDefs))
                        allAvailablePerks.Add(perk);
                }
            }

            return allAvailablePerks.RandomElement();
        }

        private List<PersonalCharmDefinition> GetAvailablePerks(string personalityID, List<PersonalCharmDefinition> excludedDefs = null)
        {
            List<CharmsSet> personalityData = Globals.Instance.PersonalitiesCharmsData.PersonalityCharms;

            CharmsSet perkSet = personalityData.Find(x => x.PersonalityID == personalityID);

            // An unknown personality id yields null rather than an empty list.
            if (perkSet == null)
                return null;

            List<PersonalCharmDefinition> list = new List<PersonalCharmDefinition>();

            foreach (var perk in perkSet.Perks)
            {
                if (IsPerkAvailable(perk, excludedDefs))
                    list.Add(perk);
            }

            return list;
        }

        /// <summary>
        /// Returns true as soon as the personality has appeared count times. With count 2, one
        /// earlier entry still returns false.
        /// </summary>
        private bool PersonalityAlreadyAdded(string personalityID, List<PersonalityEventScore> personalityEvents, int count = 1)
        {
            int appearances = 0;
            for (int i = 0; i < personalityEvents.Count; i++)
            {
                if (personalityEvents[i].PersonalityId == personalityID)
                    appearances++;

                if (appearances == count)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A perk is offered only if the player does not own it, holds its required perk and world
        /// flag when those are set, and it is not already in the excluded list.
        /// </summary>
        private bool IsPerkAvailable(PersonalCharmDefinition charm, List<PersonalCharmDefinition> excluded)
        {
            if (charm == null)
                return false;

            if (YagaGame.CurrentGame.Player.Charms.HasPerk(charm.Id))
                return false;

            if (!string.IsNullOrEmpty(charm.RequiredPerk) && !YagaGame.CurrentGame.Player.Charms.HasPerk(charm.RequiredPerk))
                return false;

            if (!string.IsNullOrEmpty(charm.RequiredWorldFlag) && !YagaGame.CurrentGame.WorldFlags.HasFlag(charm.RequiredWorldFlag))
                return false;

            if (excluded.Contains(charm))
                return false;

            return true;
        }

        private List<PersonalityEventScore> personalityHistory;
    }
}

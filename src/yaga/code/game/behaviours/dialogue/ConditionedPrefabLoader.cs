/*
 * Placeholder objects that wait for a level load, then spawn a prefab at their own position under
 * their own parent, chosen by game-state Checks, and deactivate themselves.
 * ConditionedPrefabLoader spawns its one prefab when all its checks pass, either after a single
 * try or by retrying every second. ConditionSwitchPrefabLoader spawns the prefab of the first case
 * whose checks pass, on load or on demand. ConversationSwitchPrefabLoader spawns a dialogue prefab
 * and writes the conversation of the first matching case into its DialogueEncounter. Each loader
 * learns of the load by polling MISC_LEVEL_LOADED in OnUpdate under a key built from its instance
 * id.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue
{
    public class ConditionedPrefabLoader : YagaBehaviour
    {
        public GameObject Prefab;
        public List<Check> Coditions;
        public bool CheckLive;

        private bool isLoaded = false;

        private string UniqueName;
        public override void GetReferences()
        {
            // The instance id keeps the event key distinct for every loader object.
            UniqueName = "ConditionedPrefabLoader" + GetInstanceID().ToString();
            base.GetReferences();
        }

        public override void OnUpdate()
        {
            // An inactive loader does nothing; once it deactivates itself after loading, it stops
            // polling.
            if (!gameObject.activeSelf)
                return;

            base.OnUpdate();

            if (Globals.Instance)
            {
                Globals.Instance.Events.ProcessPersistentEvents(YagaEvent.MISC_LEVEL_LOADED, UniqueName, OnLevelLoaded);
            }

        }
        private void OnLevelLoaded(YagaEventArgs eventArgs)
        {
            // Without CheckLive there is a single evaluation: if the checks fail, nothing spawns
            // and the object is still deactivated.
            if (!CheckLive)
            {
                LoadPrefab();
                gameObject.SetActive(false);
            }
            else
                StartCoroutine(CheckLiveCoroutine());
        }


        /// <summary>
        /// Spawns only when every condition passes, and marks isLoaded so the retry coroutine
        /// stops.
        /// </summary>
        public void LoadPrefab()
        {
            if (!Evaluate())
                return;

            isLoaded = true;
            var loadedPrefab = Prefab.Spawn(transform.position);
            loadedPrefab.transform.SetParent(this.transform.parent);

        }

        /// <summary>
        /// A null or empty list counts as passing. The &amp;= operator does not short-circuit, so
        /// every condition's Evaluate runs; for results true, false, true the result is false.
        /// </summary>
        public bool Evaluate()
        {
            bool result = true;
            if (Coditions == null)
                return true;

            foreach (var cond in Coditions)
            {

                result &= cond.Evaluate();
            }

            return result;
        }

        /// <summary>
        /// The first attempt comes one second after the level load, then one per second until
        /// LoadPrefab succeeds. After that the loader deactivates itself.
        /// </summary>
        IEnumerator CheckLiveCoroutine()
        {
            while (!isLoaded)
            {
                yield return new WaitForSeconds(1f);
                LoadPrefab();
            }

            gameObject.SetActive(false);
        }


    }

    /// <summary>
    /// Chooses one prefab from an ordered list of cases. With loadOnDemand it spawns nothing on
    /// level load and waits for DemandLoad.
    /// </summary>
    public class ConditionSwitchPrefabLoader : YagaBehaviour
    {
        public bool loadOnDemand;
        public List<PrefabCase> PriorityOrderedCases;

        private bool loaded;

        private string UniqueName;

        public override void GetReferences()
        {
            UniqueName = "ConditionSwitchPrefabLoader" + GetInstanceID().ToString();
            base.GetReferences();

        }

        public override void OnUpdate()
        {
            if (!gameObject.activeSelf)
                return;

            base.OnUpdate();

            if (Globals.Instance)
            {
                Globals.Instance.Events.ProcessPersistentEvents(YagaEvent.MISC_LEVEL_LOADED, UniqueName, OnLevelLoaded);
            }
        }

        /// <summary>
        /// The loaded flag makes repeated calls do nothing. The object deactivates even when no
        /// case matched and nothing spawned.
        /// </summary>
        public void DemandLoad()
        {
            if (loaded)
                return;

            loaded = true;
            LoadPrefab();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// With loadOnDemand off, this spawns at most one prefab and deactivates, which ends the
        /// polling in OnUpdate.
        /// </summary>
        private void OnLevelLoaded(YagaEventArgs eventArgs)
        {
            if (loadOnDemand)
                return;

            LoadPrefab();
            gameObject.SetActive(false);
        }

        public void LoadPrefab()
        {
            GameObject selectedPrefab = SelectPrefab();

            // No case matched, so nothing is spawned.
            if (selectedPrefab == null)
                return;

            var loadedPrefab = selectedPrefab.Spawn(transform.position);
            loadedPrefab.transform.SetParent(this.transform.parent);
        }

        /// <summary>
        /// List order is priority: with cases A failing, B passing and C passing, B's prefab is
        /// returned. Returns null when no case passes.
        /// </summary>
        GameObject SelectPrefab()
        {
            foreach (var myCase in PriorityOrderedCases)
            {
                if (myCase.Evaluate())
                    return myCase.Prefab;
            }
            return null;
        }


    }
    [System.Serializable]
    public class PrefabCase
    {
        public List<Check> Checks;
        public GameObject Prefab;

        /// <summary>
        /// Same rule as the other check lists: a null or empty Checks list passes, so a case
        /// without checks acts as a catch-all.
        /// </summary>
        public bool Evaluate()
        {
            bool result = true;
            if (Checks == null)
                return true;

            foreach (var checkpoint in Checks)
            {
                result &= checkpoint.Evaluate();
            }

            return result;
        }

    }

    /// <summary>
    /// Spawns Prefab once and configures its DialogueEncounter with the conversation of the first
    /// case whose checks pass. When LiveCheckFilters all pass after the level load, it keeps
    /// retrying every update until some case matches.
    /// </summary>
    public class ConversationSwitchPrefabLoader : YagaBehaviour
    {
        public GameObject Prefab;
        public List<ConversationCase> PriorityOrderedCases;

        /// <summary>
        /// Evaluated once, at level load; an empty or null list turns live checking off.
        /// </summary>
        public List<Check> LiveCheckFilters;

        private string UniqueName;

        /// <summary>
        /// checkLive enables the per-update retry; prefabWasLoaded blocks a second spawn.
        /// </summary>
        private GameObject spawnedPrefab;
        private bool checkLive, prefabWasLoaded;
        public override void GetReferences()
        {
            UniqueName = "ConversationSwitchPrefabLoader" + GetInstanceID().ToString();
            base.GetReferences();
        }

        public override void OnUpdate()
        {
            if (!gameObject.activeSelf)
                return;

            base.OnUpdate();

            if (Globals.Instance)
            {
                Globals.Instance.Events.ProcessPersistentEvents(YagaEvent.MISC_LEVEL_LOADED, UniqueName, OnLevelLoaded);
            }

            // Live mode retries every frame; LoadPrefab clears checkLive and deactivates the
            // object once a case matches.
            if (checkLive)
            {
                LoadPrefab();
            }
        }

        private void OnLevelLoaded(YagaEventArgs eventArgs)
        {
            // The first attempt happens on level load, before live checking is decided.
            LoadPrefab();

            checkLive = false;
            if (LiveCheckFilters != null && LiveCheckFilters.Count > 0)
            {
                var result = true;
                foreach (var filter in LiveCheckFilters)
                {
                    result &= filter.Evaluate();
                }
                checkLive = result;
            }

            // Deactivates unless live checking stays on. A successful LoadPrefab above has already
            // deactivated the object.
            if (!checkLive)
            {
                gameObject.SetActive(false);
            }

        }


        /// <summary>
        /// Runs only until the first success. The prefab must hold a DialogueEncounter somewhere in
        /// its children, because its conversation path and preserve flag are overwritten here.
        /// </summary>
        public void LoadPrefab()
        {
            if (prefabWasLoaded)
                return;

            var chosenSettings = GetConversationSettings();
            if (chosenSettings != null)
            {
                spawnedPrefab = Prefab.Spawn(transform.position);
                spawnedPrefab.transform.SetParent(this.transform.parent);
                var encounter = spawnedPrefab.GetComponentInChildren<DialogueEncounter>();
                encounter.conversation = chosenSettings.ConversationPath;
                encounter.PreserveConversationState = chosenSettings.PreserveConversationState;

                gameObject.SetActive(false);
                checkLive = false;
                prefabWasLoaded = true;
            }

        }

        /// <summary>
        /// Returns the settings of the first case, in list order, whose checks all pass, or null if
        /// none pass.
        /// </summary>
        ConversationSettings GetConversationSettings()
        {
            foreach (var myCase in PriorityOrderedCases)
            {
                if (Check.EvaluateAll(myCase.Checks))
                    return myCase.Settings;
            }

            return null;
        }

    }
    [System.Serializable]
    public class ConversationCase
    {
        public List<Check> Checks;
        public ConversationSettings Settings;
    }
    /// <summary>
    /// A single condition on narrative or flag state. The fields it reads depend on Type, and Not
    /// inverts the outcome.
    /// </summary>
    [System.Serializable]
    public class Check
    {
        public CheckType Type;
        public string QuestId;
        public string ChapterId;
        public bool Not;
        public ProgressState State;
        public string FlagId;
        public string FlagValue;



        /// <summary>
        /// Each branch compares the stored state with the expected value, then XORs with Not. For
        /// example, a quest that has no state yet with State Uninitialized gives true, or false
        /// when Not is set.
        /// </summary>
        public bool Evaluate()
        {
            switch (Type)
            {
                case CheckType.Quest:
                    var questState = YagaGame.CurrentGame.Narrative.GetQuestState(QuestId);
                    // A quest with no state object is treated as Uninitialized.
                    var questProgState = (questState == null) ? ProgressState.Uninitialized : questState.CurrentQuestState;
                    return questProgState == State ^ Not;

                case CheckType.Chapter:

                    //there are lots of ways this could fail, null checking meh
                    string chapterStateValue = YagaGame.CurrentGame.Narrative.GetQuestFlag(QuestId, ChapterId);
                    bool result = false;
                    // A null or empty chapter flag matches only State Uninitialized. Any other
                    // value must equal the enum name of State, ignoring case.
                    if(string.IsNullOrEmpty(chapterStateValue))
                        result = State == ProgressState.Uninitialized;
                    else 
                        result = string.Equals(chapterStateValue, State.ToString(), System.StringComparison.OrdinalIgnoreCase);

                    return result ^ Not;

                case CheckType.QuestFlag:
                    string flagValue = YagaGame.CurrentGame.Narrative.GetQuestFlag(QuestId, FlagId);
                    // Quest, world and global flag checks compare strings ignoring case;
                    // string.Equals also treats two nulls as equal.
                    return string.Equals(flagValue, FlagValue, System.StringComparison.OrdinalIgnoreCase) ^ Not;
                case CheckType.WorldFlag:
                    return string.Equals(YagaGame.CurrentGame.WorldFlags.GetFlagState(FlagId), FlagValue, System.StringComparison.OrdinalIgnoreCase) ^ Not;
                case CheckType.GlobalFlag:
                    return string.Equals(YagaGame.MetaData.GlobalFlags.GetFlagValue(FlagId), FlagValue, System.StringComparison.OrdinalIgnoreCase) ^ Not;
                // Fallback returns true without applying Not, so it fits the last case of a
                // priority list.
                case CheckType.Fallback:
                    return true;
            }

            // An unhandled Type yields false, and Not is not applied.
            return false;
        }

        /// <summary>
        /// A null or empty sequence passes; otherwise every check is evaluated and all must be
        /// true.
        /// </summary>
        public static bool EvaluateAll(IEnumerable<Check> checks)
        {
            bool result = true;
            if (checks == null)
                return true;

            foreach (var condition in checks)
            {
                result &= condition.Evaluate();
            }

            return result;
        }

    }
    [System.Serializable]
    public class ConversationSettings
    {
        public string ConversationPath;
        public bool PreserveConversationState;
    }

}

/*
 * Runs the crossroad crow: its landing, its item drops, and a reputation score built from gifts.
 * After GameplayStart is processed, a landing animation starts two seconds later. Its "Drop"
 * animation event returns stored ores and may grant an XP boost. Its "Complete" event opens the
 * dialogue and loops the idle animation. Prices and tag lists go to dialogue Lua in Initialize.
 * Trigger adds the value of each given item to a reputation world flag and recomputes the rank
 * flag.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.items;
using yaga.code.game.utils;
using yaga.code.game.gameplay;
using Item = yaga.code.game.items.Item;

namespace yaga.code.game.behaviours.dialogue.actors
{
    class CrossroadCrow : YagaBehaviour, ITriggeredActor
    {
        public GameObject CrowDialogueEncounter;
        public Entity CrowEntity;
        public GameObject CrowGO;
        public GameObject DropHammerOrePosition;
        public GameObject DropToolOrePosition;

        /// <summary>
        /// Key passed to ProcessPersistentEvents together with the OnGameplayStart handler.
        /// </summary>
        private const string UniqueId = "CrossroadCrow";

        [Header("Rank / Total Monetary Value Of Given Items")]
        public int[] ReputationRanks;

        [Header("Something Strong")]
        public int StrongPrice = 15;
        public TagList StrongTags;
        public TagList StrongExcludedTags;

        [Header("Something Shiny")]
        public int ShinyPrice = 10;
        public TagList ShinyTags;
        public TagList ShinyExcludedTags;

        [Header("Surprise")]
        public int SurprisePrice = 20;
        public TagList SurpriseTags;
        public TagList SurpriseExcludedTags;

        /// <summary>
        /// Factor applied to the player's current XP when the death XP boost fires.
        /// </summary>
        public float XPBoostMultiplier = 2f;

        /// <summary>
        /// Keeps the landing from being scheduled more than once per GetReferences.
        /// </summary>
        private bool landSequenceStarted;

        public override void GetReferences()
        {
            // Resetting the flag here lets the landing be scheduled again after references are
            // refreshed.
            landSequenceStarted = false;

            base.GetReferences();

            // Subscribes to the crow entity's events so animation events reach OnCrowEvent.
            CrowEntity.RegisterForEvents(OnCrowEvent);
        }

        public void Update()
        {
            // Runs every frame; the landSequenceStarted guard in OnGameplayStart keeps repeated
            // calls from stacking landings.
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.GameplayStart, UniqueId, OnGameplayStart);
        }

        public override void Initialize()
        {
            // The world flags are skipped when no game is running, but the Lua variables below are
            // still set.
            if (YagaGame.CurrentGame != null)
            {
                // The flag values are strings; Trigger parses the reputation flag with int.Parse,
                // so it must hold an integer.
                YagaGame.CurrentGame.WorldFlags.InitializeFlag("CampCrowReputation", "0");
                YagaGame.CurrentGame.WorldFlags.InitializeFlag("CampCrowReputationRank", "0");
                YagaGame.CurrentGame.WorldFlags.InitializeFlag("CampCrowDebt", "none");
                YagaGame.CurrentGame.WorldFlags.InitializeFlag("CampCrowPaidNow", "no");
            }

            // Sends prices as numbers and tag lists as their ToString form, so dialogue scripts
            // can read them.
            DialogueLua.SetVariable("SomethingShinyPrice", ShinyPrice);
            DialogueLua.SetVariable("SomethingShinyTags", ShinyTags.ToString());
            DialogueLua.SetVariable("SomethingShinyExcludedTags", ShinyExcludedTags.ToString());

            DialogueLua.SetVariable("SomethingStrongPrice", StrongPrice);
            DialogueLua.SetVariable("SomethingStrongTags", StrongTags.ToString());
            DialogueLua.SetVariable("SomethingStrongExcludedTags", StrongExcludedTags.ToString());

            DialogueLua.SetVariable("SurprisePrice", SurprisePrice);
            DialogueLua.SetVariable("SurpriseTags", SurpriseTags.ToString());
            DialogueLua.SetVariable("SurpriseExcludedTags", SurpriseExcludedTags.ToString());
        }

        public void Trigger(params string[] parameters)
        {
            // The first parameter must be a known item id; its monetary value is added to the
            // crow's reputation.
            string itemId = parameters[0];
            Item item = Globals.Content.Items.GetById(itemId);
            int itemValue = item.MonetaryValue;

            int crowRep = int.Parse(YagaGame.CurrentGame.WorldFlags.GetFlagState("CampCrowReputation"));
            crowRep += itemValue;
            YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("CampCrowReputation", crowRep.ToString());

            // Counts how many thresholds the reputation meets, so array order does not matter.
            // Example: ranks {10, 25, 50} and reputation 30 give rank 2.
            int rank = 0;
            foreach (int rankValue in ReputationRanks)
            {
                if (crowRep >= rankValue)
                {
                    ++rank;
                }
            }

            string rankString = rank.ToString();
            YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("CampCrowReputationRank", rankString);
        }

        private void OnGameplayStart(YagaEventArgs eventArgs)
        {
            if (landSequenceStarted == false)
            {
                landSequenceStarted = true;
                // Invoke looks up the method by name, so renaming StartLandSequence breaks the
                // landing without a compile error.
                Invoke("StartLandSequence", 2.0f);
            }
        }

        private void OnCrowEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == YagaEvents.AnimationEvent)
            {
                // Both events are matched only for the "land_on_rock" animation.
                AnimationEventArgs animationEventArgs = eventArgs as AnimationEventArgs;
                if (animationEventArgs.AnimationName == "land_on_rock" && animationEventArgs.AnimationEvent == "Drop")
                {
                    DropCrowItems();
                }
                else if (animationEventArgs.AnimationName == "land_on_rock" && animationEventArgs.AnimationEvent == "Complete")
                {
                    // The dialogue becomes available only once the landing animation completes.
                    CrowDialogueEncounter.SetActive(true);

                    CrowEntity.PostSelfEvent(YagaEvents.AnimationChanging,
                            new AnimationChangingEventArgs
                            {
                                AnimationName = "idle",
                                Loop = true,
                                TimeScale = 1.0f,
                            });
                }
            }
        }

        private void DropCrowItems()
        {
            SpawnHammerOre();
            // The tool ore drops 0.1 seconds after the hammer ore.
            Invoke("SpawnToolOre", 0.1f);

            string triggerXPBoost = YagaGame.CurrentGame.WorldFlags.GetFlagState("give_xp_boost_on_death");
            // The flag is set back to "false" after use, so the boost fires at most once per
            // "true" value.
            if (triggerXPBoost != null && triggerXPBoost == "true")
            {
                TriggerDeathXPBoost();
                YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("give_xp_boost_on_death", "false");
            }
        }

        private void TriggerDeathXPBoost()
        {
            // With zero XP there is nothing to multiply. Otherwise the award is current XP times
            // XPBoostMultiplier; for example, 40 XP with multiplier 2 awards 80 at the first
            // player's position.
            if (YagaGame.CurrentGame.Player.XP != 0)
            {
                CharacterStats player = Globals.Instance.CurentGameState.Players[0].GetComponent<CharacterStats>();
                GameActions.AwardXP(player.transform.position, YagaGame.CurrentGame.Player.XP * XPBoostMultiplier);
            }
        }

        private void SpawnHammerOre()
        {
            string oreId = YagaGame.CurrentGame.WorldFlags.GetFlagState("hammer_ore_to_be_returned");
            // Clearing the flag after spawning makes later drops skip this ore.
            if (oreId != null && oreId != string.Empty)
            {
                Globals.Instance.GameActions.SpawnItem(oreId, DropHammerOrePosition.transform.position + (Vector3)RandomTargetOffset(), "crow_drop");
                YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("hammer_ore_to_be_returned", string.Empty);
            }
        }

        private void SpawnToolOre()
        {
            string oreId = YagaGame.CurrentGame.WorldFlags.GetFlagState("tool_ore_to_be_returned");
            if (oreId != null && oreId != string.Empty)
            {
                Globals.Instance.GameActions.SpawnItem(oreId, DropToolOrePosition.transform.position + (Vector3)RandomTargetOffset(), "crow_drop");
                YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("tool_ore_to_be_returned", string.Empty);
            }
        }

        private void StartLandSequence()
        {
            CrowEntity.PostSelfEvent(YagaEvents.AnimationChanging,
                new AnimationChangingEventArgs
                {
                    AnimationName = "land_on_rock",
                    Loop = false,
                    TimeScale = 1.0f
                });
        }

        private Vector2 RandomTargetOffset()
        {
            // Returns a random point within a circle of radius 0.2, so drops scatter slightly
            // around their anchor.
            return 0.2f * Random.insideUnitCircle;
        }
    }
}

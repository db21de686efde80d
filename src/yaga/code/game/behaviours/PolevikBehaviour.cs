/*
 * Drives a boss that starts peaceful in dialogue. Dialogue triggers start the fight, mark it as
 * the apple fight, or hand over a fake apple; the outcomes retarget the room portal, lower the
 * combat blocker and set the apple quest flag as needed. Health below half triggers an anger move
 * once. The boss also keeps a list of its summoned minions, whose count drops as their willpower
 * runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.combat;
using yaga.code.game.utils;
using yaga.code.game.map_generation;

namespace yaga.code.game.behaviours
{
    public class PolevikBehaviour : YagaBehaviour, ITriggeredActor
    {
        public MonoBehaviour[] attackComponents;
        public GameObject DialogueSysRoot;
        [Strings.YagaProperty("yaga.code.game.Strings+SpawnPoints.Values")]
        public string trueApplePortal;
        [Strings.YagaProperty("yaga.code.game.Strings+SpawnPoints.Values")]
        public string fakeApplePortal;
        public CombatEncounter CombatEncounter;
    
        private CombatMoves cm;
        private CharacterStats stats;

        private CombatBlockerArena blockerArena;
        private bool triggeredAnger;
        
        
        bool allowRealAppleOnDeath = false;
        public int MaxMinionCount = 5;
        
      
        private List<CharacterStats> MinionsRoot;

        void Start()
        {
            MinionsRoot = new List<CharacterStats>();
        }

        public override void GetReferences()
        {
            base.GetReferences();
            cm = GetComponent<CombatMoves>();
            stats = GetComponent<CharacterStats>();
        }
        
        /// <summary>
        /// Uses Unity's Update; once the health ratio drops below 0.5, the anger move runs a single
        /// time.
        /// </summary>
        void Update()
        {
            if (!triggeredAnger && stats.HealthRatio < 0.5)
            {
                triggeredAnger = true;
                cm.ExecuteCombatMove("Polevik Boss Anger", "get_angry", default, null, true);
            }
        }

        /// <summary>
        /// Only parameters[0] is checked, with independent case-sensitive substring tests, so one
        /// string can match several branches; appleFight sets only the apple flag, since its F is
        /// upper-case.
        /// </summary>
        public void Trigger(params string[] parameters)
        {
            if (parameters[0].Contains("fight"))
            {
                for (int i = 0; i < attackComponents.Length; i++)
                {
                    // Flips each component rather than setting it, so a second fight trigger would
                    // turn them back off.
                    attackComponents[i].enabled = !attackComponents[i].enabled;
                }

                DialogueSysRoot.SetActive(false);
                Globals.Instance.Events.PostPersistentEvent((uint) YagaEventId.ShowBossHealthBar,
                    new ShowBossHealthBarEventArgs() { Entity = entity, CharStats = GetComponent<CharacterStats>() });
                entity.MovementEnable(true);
                gameObject.layer = LayerMask.NameToLayer("Enemy");
                StartCombat();
            }

            if (parameters[0].Contains("appleFight"))
            {
                allowRealAppleOnDeath = true;
            }

            if (parameters[0].Contains("giveFakeApple"))
            {
                SetPortal(fakeApplePortal);
                AllowPassage();
                SetStoryFlag("fake");
                DialogueSysRoot.SetActive(false);
            }
        }
        
        private void SetStoryFlag(string result)
        {
           YagaGame.CurrentGame.Narrative.SetQuestFlag("appleofstrength","endedwith",result);
        }

        /// <summary>
        /// Starts the encounter found under the enclosing YagaRoom, if any, with this boss as the
        /// NPC.
        /// </summary>
        void StartCombat()
        {
            Transform combatRoom = GetComponentInParent<YagaRoom>().transform;
            CombatEncounter combatenc = combatRoom.GetComponentInChildren<CombatEncounter>();
            if (combatenc != null)
            {
                combatenc.StartNPCCombat(transform);
            }
        }
        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            // Death always lowers the blocker; the true-apple portal and the real flag are set
            // only after an apple fight trigger.
            if (eventId == (uint)YagaEventId.OnDeath)
            {
                if (allowRealAppleOnDeath) {
                    SetPortal(trueApplePortal);
                    SetStoryFlag("real");
                }

                AllowPassage();
            }
        }

        /// <summary>
        /// Looks under this object's grandparent and retargets the first Portal found; the fake and
        /// true apple outcomes differ only in the spawn point written here.
        /// </summary>
        private void SetPortal(string newPortal)
        {
            Portal portal = transform.parent.parent.GetComponentInChildren<Portal>();
            if (portal != null)
            {
                portal.TargetSpawnPoint = newPortal;
            }
            else
            {
                YagaDebug.Log($"Trying to set portal to {newPortal}, but portal obj not found!");
            }
        }

        private void AllowPassage()
        {
            Transform combatRoom = GetComponentInParent<YagaRoom>().transform;
            CombatBlocker blocker = null;
            if (combatRoom != null)
            {
                blocker = combatRoom.GetComponentInChildren<CombatBlocker>();
            }

            if (blocker != null)
            {
                blocker.Lower();
            }
        }

        /// <summary>
        /// Prunes minions whose willpower is at or below zero before counting; iterating backward
        /// keeps RemoveAt from skipping entries, so willpower values [5, 0, 3] leave two.
        /// </summary>
        public int GetMinionsCount()
        {
            if (MinionsRoot == null)
            {
                return 0;
            }
            
            for (int i = MinionsRoot.Count - 1; i >= 0; i--)
            {
                if (MinionsRoot[i].CurrentWillpower <= 0)
                {
                    MinionsRoot.RemoveAt(i);
                }
            }
            
            return MinionsRoot.Count;
        }
        
        /// <summary>
        /// Creates the list if this is called before Start has run, and stores the minion's
        /// CharacterStats.
        /// </summary>
        public void AddMinion(GameObject Minion)
        {
            
            if (MinionsRoot == null)
            {
                MinionsRoot = new List<CharacterStats>();
            }
            
            MinionsRoot.Add(Minion.GetComponent<CharacterStats>());
        }
    }
}

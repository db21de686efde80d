/*
 * Runs one combat encounter inside a room. Entering its trigger collider, or calling
 * StartNPCCombat, raises the arena and the extra blockers, hides active dialogues, and switches
 * the camera and music. It then spawns enemies from the EntityPlaceholder children of the
 * "enemies" child, one per frame. A CombatEncounterEnemies component, added to that child at
 * Start, keeps a count of living enemy-tagged entities, refreshed every second and on
 * Entity_Killed events. Update ends the fight once spawning is done, the count is zero and a
 * two-second grace period has passed. EndCombat reverses the start steps and writes the configured
 * quest flags, counter and chapter progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.datatypes;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.behaviours.dialogue;
using yaga.code.game.gameplay;
using yaga.code.game.map_generation;
using yaga.code.game.utils;
using yaga.code.game.user_data.data;
using DG.Tweening;
using yaga.code.engine.systems;
using yaga.code.game.combat.datatypes;
using yaga.code.game.user_data;
using yaga.code.game.scriptableobjects.crafting;

namespace yaga.code.game.combat
{
    public class CombatEncounter : YagaBehaviour
    {
        [Header("Settings")]
        public bool NoTriggerOnPlayerEnter = false;

        public bool disableDialogue = true;
        public bool FillStaminaOnCombatStart = true;

        /// <summary>
        /// True from the first StartCombat until EndCombat; Update does nothing outside this
        /// window.
        /// </summary>
        public bool IsDuringCombat { get { return triggeredCombatStart && !triggeredCombatEnd;  } }

        public bool IsBossFight = false;

        /// <summary>
        /// Lowered in Start. StartCombat and EndCombat skip any blocker that is not active and
        /// enabled at that moment.
        /// </summary>
        public List<CombatBlocker> AdditionalBlockers = new List<CombatBlocker>();

        [Header("< be careful setting this to true [ActiveChapterEnd()] >")]
        public bool setActiveChapterEnd;

        [Header("Quest Flags")]
        public bool incrementOnCombatEnd;
        public bool setFlagOnCombatEnd;

        [Header("On Combat End")]
        public string questId = string.Empty;
        public string flagId = string.Empty;
        public string flagValue = string.Empty;

        [Header("Chapter Progress")]
        public bool setProgressOnCombatEnd;
        public string chapterId = string.Empty;
        public yaga.code.game.user_data.data.ProgressState progressState;

        [Header("Set Main Story Flags")]
        public bool setMainFlag;
        public string mainQuestId = string.Empty;
        public string mainFlagId = string.Empty;
        public string mainFlagValue = string.Empty;

        /// <summary>
        /// Dialogues hidden by the last StartCombat. ChangeDialogueStatus(false) fills this array
        /// and the true call reads it, so re-enabling relies on an earlier disable.
        /// </summary>
        DialogueEncounter[] dial;

        private EntityPlaceholder[] spawnPoints;       

        private CombatBlockerArena blockerArena;

        [HideInInspector]
        public CombatEncounterEnemies Enemies;

        /// <summary>
        /// Start and end latches make StartCombat and EndCombat run once each until ResetTriggers
        /// clears them.
        /// </summary>
        bool triggeredCombatEnd;
        bool triggeredCombatStart;
        /// <summary>
        /// False while SpawnEnemies is still placing enemies, so an empty count taken mid-spawn is
        /// not read as a cleared fight.
        /// </summary>
        bool enemiesSpawned;

        Transform enemiesParent;

        YagaRoom room;

        /// <summary>
        /// Set two seconds after spawning finishes; it keeps the combat from ending before the
        /// first real enemy recount.
        /// </summary>
        private bool minimumWaitOver = false;

       

        public void Start()
        {
            // Start depends on a child named "enemies"; if Find returns null, the next line throws
            // a NullReferenceException.
            enemiesParent = transform.Find("enemies");
            
            Enemies = enemiesParent.gameObject.AddComponent<CombatEncounterEnemies>();

            // Spawn points are collected once here, so placeholders added later are not spawned.
            spawnPoints = enemiesParent.GetComponentsInChildren<EntityPlaceholder>();

            room = transform.GetComponentInParent<YagaRoom>();

            // Extra blockers start lowered, so the way stays open until the fight begins.
            if (AdditionalBlockers.Count > 0)
            {
                for (int i = 0; i < AdditionalBlockers.Count; i++)
                {
                    AdditionalBlockers[i].Lower();
                }
            }

            // Trigger mode lets the player pass through the collider and fires OnTriggerEnter2D
            // instead of a physical collision.
            Collider2D myTrigger = GetComponent<Collider2D>();
            if (myTrigger)
            {
                myTrigger.isTrigger = true;
            }
        }

        /// <summary>
        /// Raises every additional blocker, whether or not it is active and enabled, unlike
        /// StartCombat.
        /// </summary>
        public void ForceRaiseAdditionalBlockers()
        {
            if (AdditionalBlockers.Count > 0)
            {
                for (int i = 0; i < AdditionalBlockers.Count; i++)
                {
                    AdditionalBlockers[i].Raise();
                }
            }
        }


        bool IsCombatOver()
        {
            return Enemies.AllEnemiesDead;
        }

        /// <summary>
        /// Clears the latches so the encounter can run again. It then moves the NPC's parent object
        /// under enemiesParent, so the enemy count and body cleanup include it, before starting
        /// combat.
        /// </summary>
        public void StartNPCCombat(Transform npc)
        {
            ResetTriggers();

            npc.parent.parent = enemiesParent;
            StartCombat();
        }

        /// <summary>
        /// enemiesSpawned is left true here; SpawnEnemies sets it false again once StartCombat
        /// launches it.
        /// </summary>
        public void ResetTriggers()
        {
            triggeredCombatEnd = false;
            triggeredCombatStart = false;
            enemiesSpawned = true;
            minimumWaitOver = false;
        }
        public void StartCombat()
        {
            // Repeated trigger entries return here, so only the first one after Start or
            // ResetTriggers starts the fight.
            if (triggeredCombatStart)
            {
                return;
            }

            triggeredCombatStart = true;

     

            Globals.Instance.Events.PostPersistentEvent((uint)GlobalEvent.Combat_Start);

            // The arena blocker is looked up among the parent's children on each start and kept
            // for EndCombat to lower.
            blockerArena = transform.parent.GetComponentInChildren<CombatBlockerArena>();
            if (blockerArena != null)
            {
                blockerArena.Raise();
            }

            foreach (var blocker in AdditionalBlockers)
            {
                if (blocker.isActiveAndEnabled)
                {
                    blocker.Raise();
                }
            }

            if (disableDialogue)
            {
                ChangeDialogueStatus(false);
            }
            
            room.UseCombatCamera();

            // Spawning runs as a coroutine, so the stamina and music steps below execute before
            // any enemy exists.
            StartCoroutine(SpawnEnemies());

            if (FillStaminaOnCombatStart)
            {
                PlayerReference player = Globals.Instance.CurentGameState.GetPlayer();
                CharacterStats playerStats = player.Entity.GetComponent<CharacterStats>();
                if (playerStats)
                {
                    playerStats.RecoverStamina(playerStats[Stat.MaxStamina]);
                }
            }

            Globals.Instance.Soundtrack.PlayCombatMusic(IsBossFight);
        }

        IEnumerator SpawnEnemies()
        {
            enemiesSpawned = false;

            // Spawns at most one placeholder per frame and skips null entries.
            foreach (var sp in spawnPoints)
            {
                if (sp == null)
                {
                    continue;
                }

                sp.DoSpawn();
                yield return null;
            }

            enemiesSpawned = true;
            // This call only switches counting on; its return value is not kept. enemyCount is
            // first filled by CombatEncounterEnemies.Update, which recounts once its timeToCheck
            // drops below zero, within about a second.
            Enemies.CountEnemies();

            // we give a minimum time for the player to have
            // a chance to kill an enemy...
            yield return new WaitForSeconds(2.0f);
            minimumWaitOver = true;
        }

        public void CleanupEnemyBodies()
        {
            // Only dead entities tagged enemy under the enemies object are scheduled for removal;
            // living or untagged ones are left alone.
            EntityDeath[] deathcomps = Enemies.transform.GetComponentsInChildren<EntityDeath>();
            foreach (var death in deathcomps)
            {
                if (death != null && death.Entity != null && death.Entity.IsDead && death.Entity.HasTag("enemy"))
                {
                    death.TryRemoveAfterDeath(10.0f);
                }
            }
        }

        public void EndCombat()   
        {
            // EndCombat can be reached from Update or called directly; the latch keeps the
            // teardown and quest writes from running twice.
            if (triggeredCombatEnd)
            {
                return;
            }

            triggeredCombatEnd = true;

            CleanupEnemyBodies();

            if (blockerArena != null)
            {
                blockerArena.Lower();
            }

            foreach (var blocker in AdditionalBlockers)
            {
                if (blocker.isActiveAndEnabled)
                {
                    blocker.Lower();
                }
            }

            room.UseDefaultCamera();

            if(setActiveChapterEnd)
            {
                ActiveChapterEnd();
            }

            Globals.Instance.Soundtrack.StopCombatMusic();

            // Combat_End carries the room found by searching up from this transform.
            Globals.Instance.Events.PostPersistentEvent((uint)GlobalEvent.Combat_End, new RoomRefEventArgs { room = YagaRoom.GetParentRoom(transform) });
        
            Globals.Instance.Events.PostPersistentEvent((uint)GlobalEvent.FrameFreeze, new FrameFreezeEventArgs { Duration = 1.0f, TimeScale = 0.25f });

            if (disableDialogue)
            {
                ChangeDialogueStatus(true);
            }

            entity.PostSelfEvent((uint)EntityEvent.CombatEncounter_Ended); 
            
            // When both setFlagOnCombatEnd and incrementOnCombatEnd are on, the set runs first and
            // the increment applies to that value, e.g. flagValue "4" ends as "5".
            if(setFlagOnCombatEnd)
            {
                YagaGame.CurrentGame.Narrative.SetQuestFlag(questId, flagId, flagValue);
            }

            if (setMainFlag)
            {
                YagaGame.CurrentGame.Narrative.SetQuestFlag(mainQuestId, mainFlagId, mainFlagValue);
            }


            if (incrementOnCombatEnd)
            {
                string flags = YagaGame.CurrentGame.Narrative.GetQuestFlag(questId, flagId);

                // A missing flag counts as 0, so the first increment stores "1". A stored value
                // that is not an integer makes int.Parse throw a FormatException, and the rest of
                // EndCombat does not run.
                if(flags == null)
                {
                    flags = "0";
                }


                YagaGame.CurrentGame.Narrative.SetQuestFlag(questId, flagId, (int.Parse(flags) + 1).ToString());
            }

            if(setProgressOnCombatEnd)
            {
               YagaGame.CurrentGame.Narrative.UpdateQuestChapter(questId, chapterId, progressState);
            }

            // Turning counting off makes AllEnemiesDead false and stops the periodic recount until
            // the next SpawnEnemies.
            Enemies.startedCounting = false;

        }

        /// <summary>
        /// Disabling caches only the room's dialogues whose objects are active. Re-enabling only
        /// restores dialogues whose first actor is alive, so a dead speaker's dialogue stays off.
        /// </summary>
        void ChangeDialogueStatus(bool state)
        {
            if(state)
            {
                foreach (var item in dial)
                {
                    if(item != null)
                    {  
                        if (item.actors.Length > 0 && item.actors[0] != null)
                        {
                            Entity entityComponent = item.actors[0].GetComponent<Entity>();

                            if (entityComponent != null && !entityComponent.IsDead)
                            {
                                item.gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }
            else
            {
                // Dialogues that were already off before the fight are not cached, so they stay
                // off afterwards.
                dial = System.Array.FindAll(room.GetComponentsInChildren<DialogueEncounter>(true), d => d.gameObject.activeSelf);
            
                foreach (var item in dial)
                {
                    item.gameObject.SetActive(false);
                }
            }
        }

        void Update()
        {
            if (!IsDuringCombat)
            {
                return;
            }

            // All three conditions are needed: enemiesSpawned rules out a count taken mid-spawn,
            // and minimumWaitOver covers the window before the first recount writes enemyCount.
            if (enemiesSpawned && IsCombatOver() && minimumWaitOver)
            {
                EndCombat();
            }

            if (triggeredCombatStart && enemiesSpawned && !triggeredCombatEnd)
            {
                // Each processed Entity_Killed event triggers an immediate recount rather than
                // waiting for the one-second poll in CombatEncounterEnemies.
                Globals.Instance.Events.ProcessPersistentEvents((uint)GlobalEvent.Entity_Killed, name, OnEntityKilled);
            }
        }

        void OnEntityKilled(YagaEventArgs eventArgs)
        {
            EntityKilledEventArgs e = eventArgs as EntityKilledEventArgs;
            Enemies.OnEnemyKilled(e.Entity);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // Only colliders tagged Player start the fight. With NoTriggerOnPlayerEnter set, the
            // start is left to StartNPCCombat or direct StartCombat calls.
            if (other.tag != "Player")
            {
                return;
            }

            if (NoTriggerOnPlayerEnter)
            {
                return;
            }

            PlayerCharacter player = other.GetComponent<PlayerCharacter>();
            player.CurrentCombatEncounter = this;

            StartCombat();
        }

        public void ActiveChapterEnd()
        {
            // Ending a chapter is skipped when no quest is currently active.
            if ((YagaGame.CurrentGame.Narrative.CurrentActiveQuestState) == null)
            {
                return;
            }
            YagaGame.CurrentGame.Narrative.ActiveChapterEnd();
        }

    }

    /// <summary>
    /// Counts the living enemies under the "enemies" object. AllEnemiesDead stays false until
    /// counting has started, so a zero before the first count is not a win.
    /// </summary>
    public class CombatEncounterEnemies : MonoBehaviour
    {
        private int enemyCount = 0;

        /// <summary>
        /// Time left until the next recount. It starts at zero, so the first Update after counting
        /// begins recounts at once.
        /// </summary>
        private float timeToCheck = 0.0f;

        /// <summary>
        /// Buffer passed to GetComponentsInChildren on every count.
        /// </summary>
        private List<Entity> childrenEntities;

        [HideInInspector]
        public bool startedCounting = false; 

        public bool AllEnemiesDead { get => startedCounting && enemyCount == 0; }

       


        private void Awake()
        {
            startedCounting = false;
            childrenEntities = new List<Entity>();
        }

        /// <summary>
        /// Returns the number of non-null, enemy-tagged, not-dead entities under this object. It
        /// does not write enemyCount; OnEnemyKilled and Update store its result.
        /// </summary>
        public int CountEnemies()
        {
            startedCounting = true;
            int counter = 0;

            // Covers a call made before Awake has created the list.
            if(childrenEntities == null)
            {
                childrenEntities = new List<Entity>();
            }

            GetComponentsInChildren<Entity>(childrenEntities);
            foreach (Entity childEntity in childrenEntities)
            {
                if (childEntity != null && childEntity.HasTag("enemy") && !childEntity.IsDead)
                {
                    counter++;
                }
            }

            return counter;
        }

        public void OnEnemyKilled(Entity enemy)
        {
            // Recounts the whole hierarchy instead of decrementing, so a duplicate kill event
            // cannot push the count below zero.
            enemyCount = CountEnemies();
            startedCounting = true;
        }

        private void Update()
        {
            if (startedCounting)
            {
                // With frames of 0.25 elapsed, a reset to 1.0 recounts on the fifth frame: 0.75,
                // 0.5, 0.25, 0.0 (not below zero), then -0.25.
                timeToCheck -= YagaTime.GetElapsedTime();
                if (timeToCheck < 0.0f)
                {
                    timeToCheck = 1.0f;
                    enemyCount = CountEnemies();
                }
            }
        }
    }
}

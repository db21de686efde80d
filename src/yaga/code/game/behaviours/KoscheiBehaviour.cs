/*
 * Controls the Koschei boss across its dialogue, fight and defeat. Dialogue triggers call Trigger
 * with keywords that start the fight, teleport him away, clear his loot, weaken him or kill him.
 * During combat, hurtbox animation events switch KoscheiShieldBehaviour, hits are forwarded to it,
 * and the near-death teleport refills his stats and reposts the boss bar. On death the shield is
 * dropped, a teleport-and-vanish coroutine runs and a quest flag is set; a handicapped Koschei
 * opens the box dialogue instead of updating the quest summary. While handicapped, hurtbox shield
 * toggling, the refill and new dancing weapons are all skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using yaga.code.engine;
using PixelCrushers.DialogueSystem;
using yaga.code.game.utils;
using yaga.code.game.combat;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.map_generation;

namespace yaga.code.game.behaviours
{
    public class KoscheiBehaviour : YagaBehaviour, ITriggeredActor
    {
        public KoscheiWeaponType CurrentWeapon;
        public KoscheiShieldBehaviour KoscheiShieldBehaviour;

        [Header("Post Death Teleport Values")]
        public GameObject teleportVFX;
        public GameObject vanishPuffVFX;
        public float waitForTeleportRing = 2.0f;
        public float waitForVanish = 2.0f;

        public string QuestId;
        public string SummaryId;

        /// <summary>
        /// Holds the dancing weapons added by other code; destroyed entries are pruned when the
        /// weapons are counted.
        /// </summary>
        private List<GameObject> DancingWeaponRoot;
        private CharacterStats characterStats;
        public EntityDeath entityDeath;

        public MonoBehaviour[] attackComponents;
        public GameObject DialogueSysRoot;

        /// <summary>
        /// Set only by the "handicapKoschei" trigger and never cleared in this class.
        /// </summary>
        private bool isHandicapped;

        private void Start()
        {
            DancingWeaponRoot = new List<GameObject>();
            characterStats = GetComponent<CharacterStats>();
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            switch (eventId)
            {
                case EventId.Entity_Dies: 
                    OnKilledHandler(eventArgs);
                    break;
                case EventId.Entity_Hit:
                    OnHitHandler(eventArgs);
                    break;
                case EventId.Animation_Event:
                    OnAnimationHandler(eventArgs);
                    break;
            }
        }

        public void Trigger(params string[] parameters)
        {
            // Each keyword is tested with Contains against the first parameter only, so one string
            // can fire several actions, in the order written here. At least one parameter is
            // expected.
            if (parameters[0].Contains("fight"))
            {
                Fight();
            }

            if (parameters[0].Contains("teleport"))
            {
                StartCoroutine(PlayTeleportAnimation());
            }

            if (parameters[0].Contains("disableLootDrop"))
            {
                entityDeath.DropLoot = null;
            }

            if(parameters[0].Contains("handicapKoschei"))
            {
                isHandicapped = true;
                characterStats.CurrentWillpower = 5;
                characterStats.CurrentStamina = 5;
            }

            if (parameters[0].Contains("killKoschei"))
            {
                GetComponent<KoscheiStats>().ForceKillEnemy();
            }

        }

        IEnumerator PlayTeleportAnimation()
        {
            // WaitForSeconds uses scaled time. The ring appears after waitForTeleportRing seconds,
            // and the parent object is hidden after waitForVanish more.
            yield return new WaitForSeconds(waitForTeleportRing);
            Teleport();
            yield return new WaitForSeconds(waitForVanish);
            Vanish();
        }
        private void Teleport()
        {
            // The ring is parented to Koschei while keeping its world position, then snapped onto
            // his position.
            GameObject teleportRingSpawn = Instantiate(teleportVFX, this.transform, true);
            teleportRingSpawn.transform.position = this.transform.position;
        }

        private void Fight()
        {
            DialogueSysRoot.SetActive(false);
            entity.MovementEnable(true);

            for (int i = 0; i < attackComponents.Length; i++)
                attackComponents[i].enabled = !attackComponents[i].enabled;

            gameObject.layer = LayerMask.NameToLayer("Enemy");

            // The encounter is looked up in the room that contains Koschei. Without one, no
            // encounter combat is started.
            YagaRoom spawnRoom = GetComponentInParent<YagaRoom>();
            CombatEncounter encounter = spawnRoom.GetComponentInChildren<CombatEncounter>();

            if(encounter != null)
            {
                encounter.StartNPCCombat(transform);
            }
        }

        private void Vanish()
        {
            // Disabling the parent object hides Koschei together with anything else under that
            // parent.
            this.gameObject.transform.parent.gameObject.SetActive(false);
            vanishPuffVFX.Spawn();
        }

        private void SetStoryFlag()
        {
            YagaGame.CurrentGame.Narrative.SetQuestFlag("koschei", "destroyed", "true");
        }

        private void EnableBoxDialogue()
        {
            Transform koscheiBox = PixelCrushers.DialogueSystem.CharacterInfo.GetRegisteredActorTransform("KoscheiBox");
            koscheiBox.GetComponent<KoscheiBoxBehaviour>().SetGlow();
            koscheiBox.parent.Find("dialogue_encounter").gameObject.SetActive(true);
        }

        private void OnKilledHandler(YagaEventArgs eventArgs)
        {
            if (isHandicapped)
            {
                EnableBoxDialogue();
            }
            else
            {
                YagaGame.CurrentGame.Narrative.SetQuestSummary(QuestId, SummaryId);
            }
            
            KoscheiShieldBehaviour.EnableShield(false);
            StartCoroutine(PlayTeleportAnimation());
            SetStoryFlag();
        }

        private void OnHitHandler(YagaEventArgs eventArgs)
        {
            HitResultsEventArgs args = eventArgs as HitResultsEventArgs;

            KoscheiShieldBehaviour.ShieldHit();
        }

        private void OnAnimationHandler(YagaEventArgs eventArgs)
        {
            AnimationEventArgs args = eventArgs as AnimationEventArgs;
            bool notDeathAnim = args.AnimationName != "death";

            if (notDeathAnim && args.AnimationEvent == "Hurtbox")
            {
                if (!isHandicapped)
                {
                    // A nonzero Hurtbox IntParam turns the shield off and zero turns it on. The
                    // event is ignored while handicapped or during the death animation.
                    KoscheiShieldBehaviour.EnableShield(!System.Convert.ToBoolean(args.IntParam));
                }
            }
            else if (args.AnimationName == "near_death_teleport_end" && args.AnimationEvent == "Start")
            {
                if (isHandicapped) return;

                // After the near-death teleport, willpower and stamina refill to their max stats,
                // and the boss health bar is shown again with the refreshed stats.
                characterStats.CurrentWillpower = characterStats[Stat.MaxWillpower];
                characterStats.CurrentStamina = characterStats[Stat.MaxStamina];
                Globals.Instance.Events.PostPersistentEvent(EventId.Combat_BossDetected, new ShowBossHealthBarEventArgs
                {
                    Entity = entity,
                    CharStats = characterStats
                });
            }
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<GameObject> DancingWeapons
        {
            // Returns a read-only view over the live list, so later additions and pruning show
            // through it.
            get { return DancingWeaponRoot.AsReadOnly(); }
        }

        public void AddDancingWeapon(GameObject DancingWeapon)
        {
            if (isHandicapped) return;

            // The list is also created here in case a weapon is added before Start runs.
            if (DancingWeaponRoot == null)
                DancingWeaponRoot = new List<GameObject>();

            DancingWeaponRoot.Add(DancingWeapon);
        }

        public int GetDancingWeaponsCount()
        {
            if (DancingWeaponRoot == null)
                return 0;

            // Walks backwards so that RemoveAt does not shift entries not yet visited. Unity's
            // null check also removes weapons whose objects were destroyed.
            for (int i = DancingWeaponRoot.Count - 1; i >= 0; i--)
            {
                if (DancingWeaponRoot[i] == null)
                    DancingWeaponRoot.RemoveAt(i);
            }

            return DancingWeaponRoot.Count;
        }

    }
}

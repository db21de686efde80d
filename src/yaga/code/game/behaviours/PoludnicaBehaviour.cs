/*
 * Drives a boss NPC's scripted story beats. Dialogue triggers arrive through Trigger as parameter
 * strings. Each one either switches the NPC into combat or starts a fade-to-black coroutine that
 * hides it or moves another registered actor into place. Events on the NPC's own entity turn a
 * cancelled pitcher attack into a stagger move and, on death, end the active chapter and set the
 * quest flag. The partner field links the two coroutines: Coitus records which partner was moved,
 * and a later Teleport deactivates that partner along with this NPC. GetReferences must run before
 * events arrive so the combat move component is cached.
 */
using PixelCrushers.DialogueSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using yaga.code.engine;
using yaga.code.engine.devtools;
using yaga.code.engine.devtools.session_recovery;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.combat;
using yaga.code.game.map_generation;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours {
    public class PoludnicaBehaviour : YagaBehaviour, ITriggeredActor {

        #region Inspector Attributes

        /// <summary>
        /// These components have their enabled flag toggled, not set, when a fight trigger arrives,
        /// so one disabled in the inspector becomes enabled and one enabled becomes disabled.
        /// </summary>
        public MonoBehaviour[] attackComponents;

        public GameObject Dialogue;

        [HideInInspector]
        public CombatEncounter CombatEncounter;

        [Header("Post-hitch Teleport Locations")]
        public Transform PolevikTeleportLocation;
        public Transform CrazyManTeleportLocation;
        public Transform DisembodiedDialogueLocation;

        [Header("MISC")]
        public Renderer renderer;

        public GameObject postCoitusDialogue;

        public GameObject MirrorBeamRoot;
        #endregion

        #region Properties
        CombatMoves cm;
        CharacterStats stats;
        CombatBlockerArena blockerArena;

        /// <summary>
        /// Root object of the actor that Coitus moved for a non-Ivan partner. It stays null until
        /// then, and in that case Teleport hides only this NPC.
        /// </summary>
        GameObject partner;

        [HideInInspector]
        public bool triggeredLevel1Anger;
        [HideInInspector]
        public bool triggeredLevel2Anger;

        #endregion
        /// <summary>
        /// When false, death neither ends the chapter nor sets the killed flag.
        /// </summary>
        public bool endChapterOnDeath = true;

        public override void GetReferences() {
            base.GetReferences();

            cm = GetComponent<CombatMoves>();

            stats = GetComponent<CharacterStats>();

        }
        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs) {
            base.OnSelfEvent(eventId, eventArgs);

            // A cancelled boiling-pitcher move is turned into the stagger move; any other
            // cancelled move, or no active move, is ignored.
            if (eventId == GameplayEvents.CancelledMove) {
                if (cm != null && cm.ActiveCombatMove != null && cm.ActiveCombatMove.Settings.Name == "Poludnica Boiling Pitcher") {
                    cm.ExecuteCombatMove("Stagger With Pitcher", "stagger_with_pitcher");
                }
            }
            if (eventId == GameplayEvents.NPCDeath) {
                // ActiveChapterEnd returns early when no quest is active, but the killed flag is
                // still set afterwards.
                if (endChapterOnDeath) {
                    ActiveChapterEnd();
                    SetStoryFlag();
                }
            }
        }
        private void SetStoryFlag() {
            YagaGame.CurrentGame.Narrative.SetQuestFlag("ivan_main_quest", "poludnica_love", "killed");
        }
        /// <summary>
        /// Only parameters[0] is read, and it is matched by substring, so one string can fire
        /// several branches: "fight_teleport" runs both the combat switch and Teleport.
        /// </summary>
        public void Trigger(params string[] parameters) {
            if (parameters[0].Contains("fight")) {
                for (int i = 0; i < attackComponents.Length; i++) {
                    attackComponents[i].enabled = !attackComponents[i].enabled;
                }
                Dialogue.SetActive(false);
                Globals.Instance.Events.PostPersistentEvent(GameplayEvents.ShowBossHealthBar, new ShowBossHealthBarEventArgs() {
                    Entity = entity,
                    CharStats = GetComponent<CharacterStats>()
                });
                entity.MovementEnable(true);
                // Moving the object to the Enemy layer lets colliders and damagers that target
                // that layer reach this NPC.
                gameObject.layer = LayerMask.NameToLayer("Enemy");
                StartCombat();
            }
            if (parameters[0].Contains("teleport")) {
                StartCoroutine(Teleport());
            }
            if (parameters[0].Contains("coitus")) {
                StartCoroutine(Coitus("Ivan"));
            }
            if (parameters[0].Contains("bedCrazyMan")) {
                StartCoroutine(Coitus("CrazyMan"));
            }
            if (parameters[0].Contains("bedPolevikChief")) {
                StartCoroutine(Coitus("PolevikChief"));
            }
        }
        /// <summary>
        /// Fades first and waits half a second, so the deactivation happens on a black screen.
        /// Deactivating the parent disables the whole NPC hierarchy, including this behaviour.
        /// </summary>
        IEnumerator Teleport() {
            FadeToBlack();
            yield return new WaitForSeconds(.5f);
            DisableEntireNPC();
            if (partner != null) {
                partner.SetActive(false);
            }
        }
        /// <summary>
        /// For "Ivan", hides this NPC's renderer, closes its dialogue and spawns the follow-up
        /// dialogue at the disembodied location. For other names, it stores the registered actor's
        /// parent as partner and moves that actor to its teleport point. A name other than the two
        /// listed is stored and has its isometric objects enabled, but is not moved.
        /// </summary>
        IEnumerator Coitus(string actor) {
            FadeToBlack();
            yield return new WaitForSeconds(.5f);
            if (actor.Equals("Ivan")) {
                HideActor();
                yield return new WaitForSeconds(.1f);
                Dialogue.SetActive(false);
                yield return new WaitForSeconds(.5f);
                postCoitusDialogue.Spawn(DisembodiedDialogueLocation.position);
            } else {
                Transform participant = PixelCrushers.DialogueSystem.CharacterInfo.GetRegisteredActorTransform(actor);

                partner = participant.parent.gameObject;

                if (actor.Equals("PolevikChief")) {
                    participant.transform.position = PolevikTeleportLocation.position;
                } else if (actor.Equals("CrazyMan")) {
                    participant.transform.position = CrazyManTeleportLocation.position;
                }
                // Passing true includes inactive children, so IsometricObject components under
                // disabled objects are enabled too.
                var isometricObjects = participant.parent.GetComponentsInChildren<IsometricObject>(true);
                foreach (var iso in isometricObjects) {
                    iso.enabled = true;
                }
            }
        }

        private void HideActor() {
            renderer.enabled = false;
        }

        void DisableEntireNPC() {
            transform.parent.gameObject.SetActive(false);
        }

        void FadeToBlack() {
            Globals.Instance.CameraTransitions.QuestFadeToBlack();
        }

        public void ActiveChapterEnd() {
            if (YagaGame.CurrentGame.Narrative.CurrentActiveQuestState == null) {
                return;
            }
            YagaGame.CurrentGame.Narrative.ActiveChapterEnd();
        }

        /// <summary>
        /// Uses the first CombatEncounter under the enclosing YagaRoom; if the room has none,
        /// combat is not started.
        /// </summary>
        void StartCombat() {
            var room = this.GetComponentInParent<YagaRoom>();
            var ce = room.GetComponentInChildren<CombatEncounter>();
            if (ce != null) {
                ce.StartNPCCombat(this.transform);
            }
        }
    }
}

/*
 * Spawns Prefab when quest conditions hold. Checks run on level load, on awake, on interaction if
 * enabled, or every second until they pass. CheckAndLoad ANDs Condition with every ExtraConditions
 * entry. On success it spawns and customises the instance; otherwise it spawns FallbackPrefab if
 * nothing has been spawned yet. instance records the last object spawned, which is what keeps the
 * fallback from spawning twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.behaviours.dialogue;
using yaga.code.game.components;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class QuestPrefabLoader : YagaBehaviour
    {
        public bool HideInDemo;
        public QuestStateCondition Condition;
        public List<QuestStateCondition> ExtraConditions;
        public GameObject Prefab;
        /// <summary>
        /// Left empty, the prefab keeps its own conversation; any other value replaces it and
        /// applies the preserve and leave settings.
        /// </summary>
        public string OverwriteConversation = string.Empty;
        public bool OverwritePreserveState;
        public bool ParentInstance = true;
        public bool DestroyAfterSpawning;
        /// <summary>
        /// When the load-time check fails, keep retrying once per second until it passes.
        /// </summary>
        public bool CheckLive;
        public bool CheckOnInteractedWith;
        public bool LoadOnAwake;
        public bool DisableDialogueOnLoad;
        public bool DisableLeaveConversation;

        [Header("Facing")]
        public bool SetFacing;
        public Vector2 DesiredFacing;

        [Header("Fallback Spawn If Condition Not Met")]
        public GameObject FallbackPrefab;

        string UniqueName;
        GameObject instance;
        /// <summary>
        /// The delegate is created once in GetReferences and reused every update, instead of being
        /// allocated each frame.
        /// </summary>
        YagaBusSystem.FrameEventCallback OnLevelLoaded_cb;

        public override void GetReferences() {
            OnLevelLoaded_cb = new YagaBusSystem.FrameEventCallback(OnLevelLoaded);
            UniqueName = "QuestPrefabLoader" + GetInstanceID();
            // With LoadOnAwake, the level-loaded path runs here rather than waiting for the event.
            if (LoadOnAwake)
                OnLevelLoaded(null);
        }

        public override void OnUpdate() {
            if (!gameObject.activeSelf)
                return;

            base.OnUpdate();

            if (Globals.Instance) {
                Globals.Instance.Events.ProcessPersistentEvents(GameplayEvents.LevelLoaded, UniqueName, OnLevelLoaded_cb);
            }
        }

        bool CheckAndLoad() {
            bool valid = YagaGame.CurrentGame.Narrative.CheckQuestConditionValid(Condition);
            if (ExtraConditions != null) {
                if (ExtraConditions.Count > 0) {
                    // The loop variable shadows the Condition field. &= still evaluates every
                    // condition after one fails: Condition true with extras [true, false] gives
                    // false.
                    foreach (var Condition in ExtraConditions) {
                        valid &= YagaGame.CurrentGame.Narrative.CheckQuestConditionValid(Condition);
                    }
                }
            }
            // A passing check spawns Prefab every time, even if an instance or fallback already
            // exists, so repeated interactions with CheckOnInteractedWith each spawn again.
            if (valid) {
                LoadPrefab();
            }else if(FallbackPrefab != null && instance == null) {
                LoadFallback();
            }
            return valid;
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs) {
            if (CheckOnInteractedWith) {
                if (eventId == GameplayEvents.EntityInteractedWith) {
                    CheckAndLoad();
                }
            }
        }

        void OnLevelLoaded(YagaEventArgs eventArgs) {
            bool loaded = CheckAndLoad();
            if (!loaded) {
                if (CheckLive)
                    StartCoroutine(Check());
            }

        }

        /// <summary>
        /// The first check runs as soon as the coroutine starts, and the loop ends on the first
        /// check that passes.
        /// </summary>
        IEnumerator Check() {
            bool loaded = false;
            while (!loaded) {
                loaded = CheckAndLoad();
                yield return new WaitForSeconds(1);
            }
        }

        [ContextMenu("TestLoad")]
        public void TestLoadPrefab() {
            LoadPrefab();
            instance.transform.parent = null;
        }

        public void LoadPrefab() {
            // A null Prefab is logged and nothing is spawned, leaving instance as it was.
            if (Prefab == null) {
                YagaDebug.LogError("Someone wants to load an empty prefab: " + name);
                return;
            }
            instance = Prefab.Spawn(transform.position);

            if (!OverwriteConversation.Equals(string.Empty)) {
                var conversationScript = instance.GetComponentInChildren<DialogueEncounter>();
                conversationScript.conversation = OverwriteConversation;
                conversationScript.PreserveConversationState = OverwritePreserveState;
                if (DisableLeaveConversation)
                    conversationScript.uiSettings.CanLeaveConversation = false;
            }

            if (ParentInstance) {
                instance.transform.SetParent(this.transform.parent);
            }

            if (SetFacing) {
                ChangeFacing(instance.transform);
            }

            // Runs after the conversation overwrite, so the overwritten settings stay on the
            // deactivated dialogue object.
            if (DisableDialogueOnLoad) {
                instance.transform.GetComponentInChildren<DialogueEncounter>().gameObject.SetActive(false);
            }

            if (DestroyAfterSpawning) {
                Destroy(gameObject);
            }
        }

        public void LoadFallback() {
            instance = FallbackPrefab.Spawn(transform.position);
        }
        /// <summary>
        /// Tries three ways in order: set Facing on MovementData, else set ForceReverseFlip on
        /// AnimationPlayback, else mirror the renderer's parent. The third branch always marks the
        /// change done. After that, if an InteractionPrompt exists, the character under its
        /// DialogueEncounter is given the encounter's x scale negated, with the prompt parented to
        /// trans for the duration and restored afterwards.
        /// </summary>
        void ChangeFacing(Transform trans) {
            bool overwritten = false;
            var movData = trans.GetComponent<MovementData>();
            if (movData) {
                movData = trans.GetComponentInChildren<MovementData>();
                movData.Facing = DesiredFacing;
                overwritten = true;
            }
            if (!overwritten) {
                var animplay = trans.GetComponent<AnimationPlayback>();
                if (animplay) {
                    animplay.ForceReverseFlip = true;
                    overwritten = true;
                }
            }

            if (!overwritten) {
                var rendererCaller = trans.GetComponentInChildren<Renderer>().transform.parent;
                // Negates only x, so a scale of (1, 1, 1) becomes (-1, 1, 1), a horizontal mirror.
                rendererCaller.localScale = new Vector3(-1 * rendererCaller.localScale.x,
                                                        rendererCaller.localScale.y,
                                                        rendererCaller.localScale.z);
                overwritten = true;
            }

            if (overwritten) {
                var promptComponent = trans.GetComponentInChildren<InteractionPrompt>();
                var personalPrompt = promptComponent != null ? promptComponent.transform : null;

                if (personalPrompt != null) {
                    var convEncounter = personalPrompt.GetComponentInParent<DialogueEncounter>().transform;
                    var characterInConv = convEncounter.GetComponentInChildren<PlayerMoveAndLock>().transform;
                    var originalParent = personalPrompt.parent;
                    personalPrompt.parent = trans;
                    // Takes the encounter's x scale, not the character's own: an encounter x of 1
                    // sets the character x to -1.
                    characterInConv.localScale = new Vector3(convEncounter.localScale.x * -1,
                                                        convEncounter.localScale.y,
                                                        convEncounter.localScale.z);
                    personalPrompt.parent = originalParent;
                }
            }

        }
    }
}

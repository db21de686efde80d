/*
 * Starts a Dialogue System conversation when this object gets the player-wants-to-talk self event,
 * and restores world play when it ends. The request first marks the linked actors as in
 * conversation and turns off the player-detection child. It then waits for PlayerMoveAndLock to
 * move the player into dialogue mode before handing a start request to the director. When the
 * Dialogue Manager reports the end, control returns to gameplay, and the entry reached can be kept
 * for the next talk. Detection and actor flags come back after short delays, and each of the two
 * event handlers unsubscribes itself on its first call, so every talk wires a fresh pair.
 */
using System.Collections;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue
{
    public class DialogueEncounter : YagaBehaviour
    {
        [ConversationPopup(true)]
        [Tooltip("Conversation to start. Leave blank for no conversation.")]
        public string conversation = string.Empty;

        public bool PreserveConversationState = false;
        public ConversationUISettings uiSettings;

        public Transform conversantTransform;

        /// <summary>
        /// Entry to resume from; -1 asks for the conversation's normal start.
        /// </summary>
        [HideInInspector]
        public int ConversationEntryId = -1;

        private const string UniqueName = "dialogue_encounter";

        /// <summary>
        /// Self-event ID that triggers a talk; other IDs pass through to the base handler only.
        /// </summary>
        private const uint PlayerWantsToTalkEventId = 101u;

        public bool SingleShotInteraction;

        public bool conversationOngoing;

        public PixelCrushers.DialogueSystem.DialogueActor[] actors;

        private Transform playerDetection;

        private PlayerMoveAndLock playerMoveAndLock;
        private Transform greetingMessageGO;
        private bool conversationActive = false;

        public override void GetReferences()
        {
            base.GetReferences();

            // When there is a parent, every DialogueActor below it replaces the inspector-assigned
            // array.
            if(this.transform.parent != null && this.transform.parent.GetComponentsInChildren<PixelCrushers.DialogueSystem.DialogueActor>() != null)
            {
                actors = this.transform.parent.GetComponentsInChildren<PixelCrushers.DialogueSystem.DialogueActor>();
            }

            this.playerMoveAndLock = this.transform.Find("player_move_and_lock").GetComponent<PlayerMoveAndLock>();

            this.playerDetection = this.transform.Find("player_detection");

            if (PreserveConversationState)
            {
                // Preserved state lasts only while this component's references stay gathered;
                // gathering them again starts from the top.
                ConversationEntryId = -1;
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
           
        }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            if (eventId == PlayerWantsToTalkEventId)
            {
                PlayerWantsToTalkNew(eventArgs);
            }
        }

        private void PlayerWantsToTalkNew(YagaEventArgs eventArgs)
        {
            // The event arguments must be InteractedWithEventArgs, since the source entity is read
            // from them.
            InteractedWithEventArgs theEvent = eventArgs as InteractedWithEventArgs;
            var playerEntity = theEvent.SourceEntity;
            
            this.conversationActive = true;

            if(this.actors.Length > 0)
            {
                foreach (PixelCrushers.DialogueSystem.DialogueActor actor in this.actors)
                {
                    actor.conversationOngoing = true;
                }
            }

            // Detection is switched off so the player cannot trigger a second talk while this one
            // is set up or running.
            if (playerDetection)
                playerDetection.gameObject.SetActive(false);

            // The conversation waits until the move into dialogue mode finishes; the handler then
            // unsubscribes itself.
            playerMoveAndLock.OnFinishedSetupEvent += StartDialogueConversation;
            playerMoveAndLock.TransitionToDialogueMode(playerEntity);
        }

        private void StartDialogueConversation(Entity playerEntity)
        {
            playerMoveAndLock.OnFinishedSetupEvent -= StartDialogueConversation;

            var newArgs = new StartConversastionEventArgs
            {
                PlayerController = playerEntity.GetComponent<PlayerController>(),
                Settings = uiSettings,
                ConversationId = conversation,
                actorTransform = playerEntity.transform,
                conversantTransform = GetConversantTransform(),
                ConversationEntryId = PreserveConversationState ? ConversationEntryId : -1
            };

            // The end handler is attached just before the start request so that it catches this
            // conversation's end.
            DialogueManager.instance.conversationEnded += Dialogue_conversationEnd;
            YagaGame.Director.DoGameplayDialogue(newArgs);
        }

        private Transform GetConversantTransform()
        {
            Transform conversantTransform;

            if (this.conversantTransform)
            {
                conversantTransform = this.conversantTransform;
            }
            else
            {
                YagaDebug.LogWarning("Could not find Conversant transform for: " + this.transform.parent.name);
                YagaDebug.LogWarning("Resorting to using it's parent as a failsafe");
                // The parent is cached as the conversant, so the warnings appear only once.
                conversantTransform = this.transform.parent;
                this.conversantTransform = conversantTransform;
            }

            return conversantTransform;
        }

        private void Dialogue_conversationEnd(Transform transform)
        {
            DialogueManager.instance.conversationEnded -= Dialogue_conversationEnd;

            if (PreserveConversationState && DialogueManager.instance != null)
            {
                ConversationState currentState = DialogueManager.instance.CurrentConversationState;
                // Records the entry the conversation stopped on so the next talk resumes there;
                // with no current state the entry is kept, and control is handed back either way.
                if (currentState != null) { ConversationEntryId = currentState.subtitle.dialogueEntry.id; }
            }
            ConversationEnded();
        }

        private void ConversationEnded()
        {
            // Input goes back to gameplay before the player is moved back to world mode.
            YagaGame.Director.SetGameplayInput();

            playerMoveAndLock.TransitionToWorldMode();

            if (conversationActive)
            {
                // Single-shot encounters leave detection off, so they cannot be triggered again.
                if (!SingleShotInteraction)
                {
                    StartCoroutine(DelayPlayerDetectionReactivation());
                }

                if (this.actors.Length > 0)
                    StartCoroutine(DelayedActorConversationEnd());
            }
        }

        IEnumerator DelayedActorConversationEnd()
        {
            // Actor flags are cleared only after the current frame ends, so code still running in
            // this frame sees the conversation as ongoing.
            yield return new WaitForEndOfFrame();

            if (this.actors.Length > 0)
            {
                foreach (PixelCrushers.DialogueSystem.DialogueActor actor in this.actors)
                {
                    actor.conversationOngoing = false;
                }
            }
        }

        IEnumerator DelayPlayerDetectionReactivation()
        {
            // Detection returns only after the move back to world mode has had its full duration.
            yield return new WaitForSeconds(playerMoveAndLock.TransitionDuration);

            if (playerDetection)
                playerDetection.gameObject.SetActive(true);
        }

        private void OnDisable()
        {
            // Disabling clears the active flag, turns detection back on and clears actor flags at
            // once, without the delays used after a normal end.
            this.conversationActive = false;

            if (playerDetection)
                playerDetection.gameObject.SetActive(true);

            if (this.actors.Length > 0)
            {
                foreach (PixelCrushers.DialogueSystem.DialogueActor actor in this.actors)
                {
                    actor.conversationOngoing = false;
                }
            }
        }
    }
}

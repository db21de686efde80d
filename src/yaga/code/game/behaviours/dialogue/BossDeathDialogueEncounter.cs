/*
 * Starts a conversation when a boss dies in the room that holds this object. Each frame it polls
 * persistent EnableBossDialogue events, and only the encounter whose parent room matches the
 * event's room goes on. It then hands the first player and the boss to a child
 * BossDeathMoveAndLock, which moves them into dialogue mode. When that component reports setup is
 * finished, the conversation starts through the director. When the Dialogue System reports the
 * conversation ended, it can record the last dialogue entry id, restores gameplay and moves both
 * actors back to world mode. Each handler is subscribed just before the event it waits for and
 * removes itself when that event fires.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.game.map_generation;
using yaga.code.game.utils;
using yaga.code.engine;
using yaga.code.game.user_data.states;
using yaga.code.engine.systems;

namespace yaga.code.game.behaviours.dialogue
{
    public class BossDeathDialogueEncounter : YagaBehaviour
    {
        [ConversationPopup(true), Tooltip("Conversation to start. Leave blank for no conversation.")]
        public string conversation = string.Empty;
        public bool PreserveConversationState = false;

        public ConversationUISettings uiSettings;

        /// <summary>
        /// Holds the last dialogue entry id reached, but only when PreserveConversationState is
        /// set. Otherwise it is ignored and -1 is passed instead.
        /// </summary>
        [HideInInspector]
        public int ConversationEntryId = 0;
        private BossDeathMoveAndLock actorsMoveAndLock;

        private Entity bossEntity;

        private const string UniqueName = "BossDeathDialogueEncounter";

        public override void GetReferences()
        {
            base.GetReferences();           
            // Transform.Find returns null unless a child with exactly this name exists, and the
            // GetComponent call would then throw.
            actorsMoveAndLock = transform.Find("player_and_boss_move_and_lock").GetComponent<BossDeathMoveAndLock>();

            // When state is preserved, the serialized id is replaced by -1 at setup. The first run
            // therefore passes the same -1 that is used when state is not preserved.
            if (this.PreserveConversationState)
            {
                this.ConversationEntryId = -1;
            }
        }

        private void Update()
        {
            // Polled every frame. OnBossDialogue filters by room, so encounters in other rooms
            // ignore the same event.
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.EnableBossDialogue, UniqueName, OnBossDialogue);
        }

        public void OnBossDialogue(YagaEventArgs eventArgs)
        {
            EnableBossDialogueArgs args = eventArgs as EnableBossDialogueArgs;
            YagaRoom myParentRoom = YagaRoom.GetParentRoom(transform);

            // Reference comparison of room objects: only the encounter inside the room named in
            // the event continues.
            if (myParentRoom != args.room)
                return;

            StartBossDialogue(args.BossEntity, args.MovementType);
        }

        public void StartBossDialogue(Entity bossEntity, BossMovementType movementType)
        {
            // Always uses the first player in the current game state.
            Entity playerEntity = Globals.Instance.CurentGameState.Players[0].Entity;

            this.bossEntity = bossEntity;
            // Subscribed before the transition starts so the completion callback reaches this
            // encounter. StartDialogueConversation removes it again, so each start adds exactly
            // one handler.
            actorsMoveAndLock.OnFinishedBossDialogueSetupEvent += 
                new BossDeathMoveAndLock.FinishedBossDialogueSetupEventHandler(StartDialogueConversation);

            actorsMoveAndLock.TransitionToDialogueMode(playerEntity, bossEntity, movementType);

        }

        #region OnFinishedBossDialogueSetupEvent
        private void StartDialogueConversation(Entity playerEntity)
        {

            // Removing a newly built delegate works because delegate equality compares target and
            // method. Each setup completion therefore starts only one conversation.
            actorsMoveAndLock.OnFinishedBossDialogueSetupEvent -=
                new BossDeathMoveAndLock.FinishedBossDialogueSetupEventHandler(StartDialogueConversation);

            var myInformation = new StartConversastionEventArgs()
            {
                PlayerController = playerEntity.GetComponent<PlayerController>(),
                Settings = uiSettings,
                ConversationId = conversation,
                actorTransform = playerEntity.transform,
                conversantTransform = bossEntity.transform,
                ConversationEntryId = PreserveConversationState ? ConversationEntryId : -1
            };


            // A global Dialogue System event; the handler removes itself on the first conversation
            // end it receives.
            DialogueManager.instance.conversationEnded += Dialogue_conversationEnded;

            YagaGame.Director.DoGameplayDialogue(myInformation);
        }

        private void Dialogue_conversationEnded(UnityEngine.Transform t)
        {
            DialogueManager.instance.conversationEnded -= Dialogue_conversationEnded;

            if (PreserveConversationState)
            {
                // Reads the entry id of the subtitle shown last, so a later StartBossDialogue
                // passes it back in ConversationEntryId.
                ConversationEntryId = DialogueManager.instance.CurrentConversationState.subtitle.dialogueEntry.id;
            }

            this.ConversationEnded();

        }

        private void ConversationEnded()
        {
            // Gameplay is restored first, then the actors are released from their locked dialogue
            // positions.
            YagaGame.Director.DoGameplay(true);

            actorsMoveAndLock.TransitionToWorldMode();
        }

        #endregion OnFinishedBossDialogueSetupEvent


    }

}

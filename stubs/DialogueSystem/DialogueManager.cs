// Stand-in for the Pixel Crushers Dialogue System's DialogueManager (the static front) and DialogueSystemController
// (the scene component behind it): it holds the database asset and the dialogue UI, starts and stops conversations
// and raises conversationEnded. Also the DialogueActor component, which registers its transform under its actor name,
// and the ConversationPopup inspector attribute.
using System;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public delegate void TransformDelegate(Transform t);

    public static class DialogueManager
    {
        internal static string language;

        public static DialogueSystemController instance
        {
            get
            {
                if (DialogueSystemController.current == null) DialogueSystemController.current = UnityEngine.Object.FindObjectOfType<DialogueSystemController>();
                return DialogueSystemController.current;
            }
        }

        public static DialogueSystemController Instance => instance;

        public static bool isConversationActive => instance != null && instance.isConversationActive;

        public static void StartConversation(string title, Transform actor, Transform conversant, int initialDialogueEntryID = -1)
        {
            if (instance != null) instance.StartConversation(title, actor, conversant, initialDialogueEntryID);
        }

        public static void StopConversation()
        {
            if (instance != null) instance.StopConversation();
        }

        /// <summary>Evaluates the conditions of the current responses again, after variables changed.</summary>
        public static void UpdateResponses()
        {
            if (instance != null) instance.UpdateResponses();
        }

        /// <summary>Entries show the text of their field named after the language code, when it has one.</summary>
        public static void SetLanguage(string language) => DialogueManager.language = language;
    }

    public class DialogueSystemController : MonoBehaviour
    {
        internal static DialogueSystemController current;

        public DialogueDatabase initialDatabase;
        public StandardDialogueUI dialogueUI;

        Sequencer sequencer;
        Transform conversationActor;

        public event TransformDelegate conversationEnded;

        public bool isConversationActive { get; private set; }
        public ConversationModel ConversationModel { get; private set; }
        public ConversationController ConversationController { get; private set; }
        public ConversationState CurrentConversationState => ConversationController?.currentState;

        void Awake()
        {
            if (current == null) current = this;
            sequencer = GetComponent<Sequencer>() ?? gameObject.AddComponent<Sequencer>();
        }

        void OnDestroy()
        {
            if (current == this) current = null;
        }

        public void StartConversation(string title, Transform actor, Transform conversant, int initialDialogueEntryID = -1)
        {
            if (isConversationActive) StopConversation();
            Conversation conversation = initialDatabase != null ? initialDatabase.GetConversation(title) : null;
            if (conversation == null || conversation.dialogueEntries.Count == 0)
            {
                if (DialogueDebug.logWarnings) Debug.LogWarning("Dialogue System: no conversation '" + title + "' in the database");
                return;
            }
            conversationActor = actor;
            ConversationModel = new ConversationModel(initialDatabase, conversation, actor, conversant);
            ConversationController = new ConversationController(this, ConversationModel, dialogueUI, sequencer);
            isConversationActive = true;
            if (dialogueUI != null) dialogueUI.Open();
            ConversationController.GotoState(ConversationModel.GetState(ConversationModel.StartEntry(initialDialogueEntryID)));
        }

        /// <summary>Closes the UI and raises conversationEnded while CurrentConversationState still holds the last state.</summary>
        public void StopConversation()
        {
            ConversationController controller = ConversationController;
            if (!isConversationActive || controller == null || controller.closed) return;
            isConversationActive = false;
            controller.Close();
            conversationEnded?.Invoke(conversationActor);
            if (ConversationController == controller)
            {
                ConversationController = null;
                ConversationModel = null;
            }
        }

        internal void UpdateResponses() => ConversationController?.UpdateResponses();

        /// <summary>The message that sequencer commands broadcast to continue the conversation.</summary>
        void OnConversationContinueAll()
        {
            if (isConversationActive) ConversationController.OnContinue();
        }
    }

    public class DialogueActor : MonoBehaviour
    {
        /// <summary>The actor's name in the database; the GameObject's name when empty.</summary>
        public string actor = "";
        public bool conversationOngoing;

        string ActorName => string.IsNullOrEmpty(actor) ? name : actor;

        void OnEnable() => CharacterInfo.RegisterActorTransform(ActorName, transform);

        void OnDisable() => CharacterInfo.UnregisterActorTransform(ActorName, transform);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ConversationPopupAttribute : PropertyAttribute
    {
        public readonly bool showReferenceDatabase;

        public ConversationPopupAttribute(bool showReferenceDatabase = false) { this.showReferenceDatabase = showReferenceDatabase; }
    }
}

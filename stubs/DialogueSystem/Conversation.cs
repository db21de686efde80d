// Stand-in for the Pixel Crushers Dialogue System's conversation flow: the model turns an entry into a state
// (its subtitle and the responses whose links are open), the controller shows each state on the dialogue UI,
// runs its Sequence and moves on.
// A subtitle ends when the UI continues (StandardDialogueUI.OnContinue or the "OnConversationContinueAll" message),
// which stops its sequence if that still runs; a subtitle with no text ends when its sequence ends. Then the
// conversation follows the first NPC response, else a player response with no text, else shows the player
// responses and follows the one clicked, else ends. Player responses whose conditions fail are shown disabled;
// NPC responses whose conditions fail are left out.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class CharacterInfo
    {
        static readonly Dictionary<string, Transform> registered = new Dictionary<string, Transform>();

        public string nameInDatabase;
        public Transform transform;
        internal bool isPlayer;

        public string Name => nameInDatabase;

        internal CharacterInfo(string nameInDatabase, Transform transform, bool isPlayer)
        {
            this.nameInDatabase = nameInDatabase;
            this.transform = transform;
            this.isPlayer = isPlayer;
        }

        internal static void RegisterActorTransform(string actorName, Transform actorTransform) => registered[actorName] = actorTransform;

        internal static void UnregisterActorTransform(string actorName, Transform actorTransform)
        {
            if (registered.TryGetValue(actorName, out Transform t) && t == actorTransform) registered.Remove(actorName);
        }

        public static Transform GetRegisteredActorTransform(string actorName) =>
            actorName != null && registered.TryGetValue(actorName, out Transform t) && t != null ? t : null;
    }

    public class FormattedText
    {
        /// <summary>
        /// Only [var=name] tags are matched and replaced here. The Dialogue System's own text
        /// parsing also handles other markup, such as [lua(code)] tags, which this stub leaves in
        /// the text unchanged.
        /// </summary>
        static readonly Regex varTag = new Regex(@"\[var=([^\]]+)\]");

        public string text;

        internal FormattedText(string text) { this.text = text; }

        /// <summary>Replaces each [var=name] tag with the value of Variable["name"].</summary>
        public static string ParseCode(string s) =>
            string.IsNullOrEmpty(s) ? s : varTag.Replace(s, m => Lua.ToText(DialogueLua.variables.TryGetValue(m.Groups[1].Value, out object v) ? v : null));
    }

    public class Subtitle
    {
        public CharacterInfo speakerInfo;
        public CharacterInfo listenerInfo;
        public FormattedText formattedText;
        public string sequence;
        public DialogueEntry dialogueEntry;
    }

    public class Response
    {
        public FormattedText formattedText;
        public DialogueEntry destinationEntry;
        public bool enabled;
    }

    public class ConversationState
    {
        public Subtitle subtitle;
        public Response[] npcResponses = new Response[0];
        public Response[] pcResponses = new Response[0];

        public bool HasNPCResponse => npcResponses.Length > 0;
        public Response FirstNPCResponse => HasNPCResponse ? npcResponses[0] : null;
        public bool HasAnyResponses => HasNPCResponse || pcResponses.Length > 0;
        public bool HasPCAutoResponse => PCAutoResponse != null;

        /// <summary>The first enabled player response whose entry has no text: it is followed without a menu.</summary>
        public Response PCAutoResponse =>
            pcResponses.FirstOrDefault(r => r.enabled && string.IsNullOrEmpty(r.destinationEntry.MenuText) && string.IsNullOrEmpty(r.destinationEntry.DialogueText));
    }

    public class ConversationModel
    {
        readonly DialogueDatabase database;
        readonly Conversation conversation;
        readonly Transform actor, conversant;

        internal ConversationModel(DialogueDatabase database, Conversation conversation, Transform actor, Transform conversant)
        {
            this.database = database;
            this.conversation = conversation;
            this.actor = actor;
            this.conversant = conversant;
        }

        internal DialogueEntry StartEntry(int entryID) =>
            (entryID >= 0 ? conversation.dialogueEntries.Find(e => e.id == entryID) : null) ?? conversation.dialogueEntries.FirstOrDefault();

        /// <summary>Runs the entry's user script, then reads its subtitle and its open links.</summary>
        public ConversationState GetState(DialogueEntry entry)
        {
            Lua.Run(entry.userScript);
            var state = new ConversationState
            {
                subtitle = new Subtitle
                {
                    speakerInfo = GetCharacterInfo(entry.ActorID),
                    listenerInfo = GetCharacterInfo(entry.ConversantID),
                    formattedText = new FormattedText(FormattedText.ParseCode(entry.DialogueText)),
                    sequence = entry.Sequence,
                    dialogueEntry = entry
                }
            };
            EvaluateLinks(state);
            return state;
        }

        internal void EvaluateLinks(ConversationState state)
        {
            var npc = new List<Response>();
            var pc = new List<Response>();
            foreach (Link link in state.subtitle.dialogueEntry.outgoingLinks)
            {
                int conversationID = link.destinationConversationID != 0 ? link.destinationConversationID : state.subtitle.dialogueEntry.conversationID;
                DialogueEntry destination = database.GetDialogueEntry(conversationID, link.destinationDialogueID);
                if (destination == null)
                {
                    if (DialogueDebug.logWarnings) Debug.LogWarning("Dialogue System: no entry " + conversationID + ":" + link.destinationDialogueID);
                    continue;
                }
                bool open = Lua.IsTrue(destination.conditionsString);
                if (database.GetActor(destination.ActorID)?.IsPlayer == true)
                {
                    string text = string.IsNullOrEmpty(destination.MenuText) ? destination.DialogueText : destination.MenuText;
                    pc.Add(new Response { formattedText = new FormattedText(FormattedText.ParseCode(text)), destinationEntry = destination, enabled = open });
                }
                else if (open)
                    npc.Add(new Response { formattedText = new FormattedText(FormattedText.ParseCode(destination.DialogueText)), destinationEntry = destination, enabled = true });
            }
            state.npcResponses = npc.ToArray();
            state.pcResponses = pc.ToArray();
        }

        internal CharacterInfo GetCharacterInfo(int actorID)
        {
            Actor a = database.GetActor(actorID);
            string actorName = a?.Name ?? "";
            Transform t = actorID == conversation.ActorID && actor != null ? actor
                : actorID == conversation.ConversantID && conversant != null ? conversant
                : CharacterInfo.GetRegisteredActorTransform(actorName) ?? (actorName.Length > 0 ? GameObject.Find(actorName)?.transform : null);
            return new CharacterInfo(actorName, t, a != null && a.IsPlayer);
        }

        /// <summary>The "entrytag" keyword of a sequence: the speaker's name, the conversation id and the entry id.</summary>
        internal string EntryTag(Subtitle subtitle) =>
            subtitle.speakerInfo.nameInDatabase.Replace(' ', '_') + "_" + subtitle.dialogueEntry.conversationID + "_" + subtitle.dialogueEntry.id;
    }

    public class ConversationController
    {
        readonly DialogueSystemController manager;
        readonly ConversationModel model;
        readonly StandardDialogueUI ui;
        readonly Sequencer sequencer;
        Subtitle shownSubtitle;
        bool showingResponses;
        internal bool closed;

        internal ConversationState currentState { get; private set; }

        internal ConversationController(DialogueSystemController manager, ConversationModel model, StandardDialogueUI ui, Sequencer sequencer)
        {
            this.manager = manager;
            this.model = model;
            this.ui = ui;
            this.sequencer = sequencer;
        }

        public void GotoState(ConversationState state)
        {
            if (closed) return;
            if (state == null)
            {
                manager.StopConversation();
                return;
            }
            sequencer.Stop();
            if (showingResponses)
            {
                showingResponses = false;
                if (ui != null) ui.HideResponses();
            }
            if (shownSubtitle != null && ui != null) ui.HideSubtitle(shownSubtitle);
            currentState = state;
            shownSubtitle = state.subtitle;
            if (ui != null)
            {
                ui.controller = this;
                ui.ShowSubtitle(state.subtitle);
            }
            if (closed || currentState != state) return;
            Subtitle subtitle = state.subtitle;
            sequencer.PlaySequence(subtitle.sequence, subtitle.speakerInfo.transform, subtitle.listenerInfo.transform, model.EntryTag(subtitle), () => OnSequenceEnd(state));
        }

        internal void OnContinue()
        {
            if (!closed && currentState != null && !showingResponses) EndSubtitle();
        }

        void OnSequenceEnd(ConversationState state)
        {
            if (!closed && currentState == state && !showingResponses && string.IsNullOrEmpty(state.subtitle.formattedText.text)) EndSubtitle();
        }

        void EndSubtitle()
        {
            sequencer.Stop();
            ConversationState state = currentState;
            Response next = state.FirstNPCResponse ?? state.PCAutoResponse;
            if (next != null) GotoState(model.GetState(next.destinationEntry));
            else if (state.pcResponses.Length > 0)
            {
                showingResponses = true;
                if (ui != null) ui.ShowResponses(state.subtitle, state.pcResponses, 0f);
            }
            else manager.StopConversation();
        }

        internal void OnResponseClicked(Response response)
        {
            if (closed || !showingResponses || !response.enabled || !currentState.pcResponses.Contains(response)) return;
            GotoState(model.GetState(response.destinationEntry));
        }

        internal void UpdateResponses()
        {
            if (closed || currentState == null) return;
            model.EvaluateLinks(currentState);
            if (showingResponses && ui != null) ui.ShowResponses(currentState.subtitle, currentState.pcResponses, 0f);
        }

        internal void Close()
        {
            closed = true;
            sequencer.Stop();
            if (ui == null) return;
            if (showingResponses) ui.HideResponses();
            if (shownSubtitle != null) ui.HideSubtitle(shownSubtitle);
            ui.Close();
            if (ui.controller == this) ui.controller = null;
        }
    }
}

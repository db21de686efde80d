// Stand-in for the Pixel Crushers Dialogue System's conversation database: a ScriptableObject asset that
// the data loader reads from data/ (stubs/UnityEngine/Assets.cs), with actors, conversations, entries, links and fields.
//   { "$type": "DialogueDatabase",
//     "actors": [ { "id": 1, "fields": [ { "title": "Name", "value": "Ivan" }, { "title": "IsPlayer", "value": "True" } ] } ],
//     "conversations": [ { "id": 1, "fields": [ { "title": "Title", "value": "..." }, { "title": "Actor", "value": "1" },
//       { "title": "Conversant", "value": "2" } ], "dialogueEntries": [ { "id": 0, "fields": [ ... ], "conditionsString": "",
//       "userScript": "", "outgoingLinks": [ { "destinationDialogueID": 1 } ] } ] } ] }
// An entry's fields hold "Actor" and "Conversant" (actor ids), "Dialogue Text", "Menu Text", "Sequence", a field named
// after a language code for its translated text ("Menu Text <code>" for the menu text), and the game's own fields.
// The first entry of a conversation is its start. A link with no destinationConversationID stays in the same conversation.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public class DialogueDatabase : ScriptableObject
    {
        public List<Actor> actors = new List<Actor>();
        public List<Conversation> conversations = new List<Conversation>();

        void Awake()
        {
            foreach (Conversation conversation in conversations)
                foreach (DialogueEntry entry in conversation.dialogueEntries)
                    entry.conversationID = conversation.id;
        }

        internal Actor GetActor(int id) => actors.Find(a => a.id == id);

        internal Conversation GetConversation(string title) => conversations.Find(c => c.Title == title);

        internal DialogueEntry GetDialogueEntry(int conversationID, int entryID) =>
            conversations.Find(c => c.id == conversationID)?.dialogueEntries.Find(e => e.id == entryID);
    }

    [Serializable]
    public class Field
    {
        public string title;
        public string value;

        public static string LookupValue(List<Field> fields, string title) => fields?.Find(f => f.title == title)?.value;

        public static bool LookupBool(List<Field> fields, string title) => bool.TryParse(LookupValue(fields, title), out bool value) && value;

        internal static int LookupInt(List<Field> fields, string title) =>
            int.TryParse(LookupValue(fields, title), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : 0;
    }

    [Serializable]
    public class Actor
    {
        public int id;
        public List<Field> fields = new List<Field>();

        public string Name => Field.LookupValue(fields, "Name") ?? "";
        public bool IsPlayer => Field.LookupBool(fields, "IsPlayer");
    }

    [Serializable]
    public class Conversation
    {
        public int id;
        public List<Field> fields = new List<Field>();
        public List<DialogueEntry> dialogueEntries = new List<DialogueEntry>();

        public string Title => Field.LookupValue(fields, "Title");
        internal int ActorID => Field.LookupInt(fields, "Actor");
        internal int ConversantID => Field.LookupInt(fields, "Conversant");
    }

    [Serializable]
    public class Link
    {
        public int destinationConversationID;
        public int destinationDialogueID;
    }

    [Serializable]
    public class DialogueEntry
    {
        public int id;
        public int conversationID;
        public List<Field> fields = new List<Field>();
        public string conditionsString = "";
        public string userScript = "";
        public List<Link> outgoingLinks = new List<Link>();

        public string DialogueText => Localized(DialogueManager.language, "Dialogue Text");
        public string MenuText => Localized(string.IsNullOrEmpty(DialogueManager.language) ? null : "Menu Text " + DialogueManager.language, "Menu Text");
        public string Sequence => Field.LookupValue(fields, "Sequence") ?? "";
        internal int ActorID => Field.LookupInt(fields, "Actor");
        internal int ConversantID => Field.LookupInt(fields, "Conversant");

        string Localized(string localTitle, string title)
        {
            string local = string.IsNullOrEmpty(localTitle) ? null : Field.LookupValue(fields, localTitle);
            return string.IsNullOrEmpty(local) ? Field.LookupValue(fields, title) ?? "" : local;
        }
    }
}

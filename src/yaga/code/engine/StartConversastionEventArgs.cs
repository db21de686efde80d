/*
 * Event payload starting a conversation: player, UI settings, conversation id, and actor and
 * conversant transforms. ConversationEntryId defaults to -1 when unset.
 */
using UnityEngine;
using yaga.code.game;
using yaga.code.game.behaviours;

namespace yaga.code.engine
{
	public class StartConversastionEventArgs : YagaEventArgs
	{
		public PlayerController PlayerController;
		public ConversationUISettings Settings;
        public string ConversationId;
        public int ConversationEntryId = -1;
        public Transform actorTransform;
        public Transform conversantTransform;
	}
}

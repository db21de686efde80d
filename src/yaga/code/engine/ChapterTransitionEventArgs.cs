/*
 * Event payload giving the chapter end action and a conversation flag.
 */
namespace yaga.code.engine
{
	public class ChapterTransitionEventArgs : YagaEventArgs
	{
		public ChapterEndOptions NextAction;
		public bool ShowEndConversation;
	}
}

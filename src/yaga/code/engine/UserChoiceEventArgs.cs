/*
 * Event payload with the choice index and text, an enabled flag and the choosing player.
 */
using yaga.code.game.gameplay;

namespace yaga.code.engine
{
	public class UserChoiceEventArgs : YagaEventArgs
	{
		public int ChoiceIndex;
		public PlayerReference Player;
		public bool ChoiceEnabled;
		public string Choice;
	}
}

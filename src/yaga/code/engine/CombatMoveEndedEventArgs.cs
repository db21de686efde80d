/*
 * Event payload carrying the name of the combat move that ended.
 */
namespace yaga.code.engine
{
	public class CombatMoveEndedEventArgs : YagaEventArgs
	{
		public string Name;
	}
}

/*
 * Event payload carrying a PlayerBadLuckController trigger type value.
 */
using yaga.code.game.behaviours;

namespace yaga.code.engine
{
	public class BadLuckTriggerEventArgs : YagaEventArgs
	{
		public PlayerBadLuckController.BadLuckTriggerType triggerType;
	}
}

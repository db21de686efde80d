/*
 * Event payload carrying the PlayerController that entered the vendor zone.
 */
using yaga.code.game.behaviours;

namespace yaga.code.engine
{
	public class EnterVendorZoneEventArgs : YagaEventArgs
	{
		public PlayerController PlayerController;
	}
}

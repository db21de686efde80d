/*
 * Event payload carrying which UISfx sound id to use.
 */
using yaga.code.game.enums;

namespace yaga.code.engine
{
	public class UISoundEventArgs : YagaEventArgs
	{
		public UISfx UiSoundID;
	}
}

/*
 * Event payload carrying a single flag to enable the hammer head VFX.
 */
namespace yaga.code.engine
{
	public class HammerHeadVFXEventArgs : YagaEventArgs
	{
		public bool EnableVFX;
	}
}

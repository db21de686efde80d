/*
 * Event payload whose PopPlayerRewiredMap flag defaults to true unless cleared.
 */
namespace yaga.code.engine
{
	public class HideSudiceOverlayEventArgs : YagaEventArgs
	{
		public bool PopPlayerRewiredMap = true;
	}
}

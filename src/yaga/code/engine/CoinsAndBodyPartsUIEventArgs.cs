/*
 * Event payload for the coins and body parts UI; Visible defaults to true and Explicit to false.
 */
namespace yaga.code.engine
{
	public class CoinsAndBodyPartsUIEventArgs : YagaEventArgs
	{
		public bool Visible = true;
		public bool Explicit;
	}
}

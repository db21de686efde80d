/*
 * Event payload carrying the luck cost as a float for the UI.
 */
namespace yaga.code.engine
{
	public class UpdateMinLuckrequiredUIEventArgs : YagaEventArgs
	{
		public float LuckCost;
	}
}

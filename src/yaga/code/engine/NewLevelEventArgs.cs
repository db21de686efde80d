/*
 * Event payload carrying the new level's data as one string.
 */
namespace yaga.code.engine
{
	public class NewLevelEventArgs : YagaEventArgs
	{
		public string LevelData;
	}
}

/*
 * Event payload with a TagList and two entity ids, EntityId and OtherEntityId.
 */
using yaga.code.game.scriptableobjects;

namespace yaga.code.engine
{
	public class SensorEventArgs : YagaEventArgs
	{
		public TagList Tag;
		public int EntityId;
		public int OtherEntityId;
	}
}

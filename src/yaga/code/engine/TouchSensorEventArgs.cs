/*
 * Event payload carrying one entity id, in the lowercase field entityID.
 */
namespace yaga.code.engine
{
	public class TouchSensorEventArgs : YagaEventArgs
	{
		public int entityID;
	}
}

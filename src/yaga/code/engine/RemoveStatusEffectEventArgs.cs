/*
 * Event payload with an effect name, the affected entity and an integer source id.
 */
namespace yaga.code.engine
{
	public class RemoveStatusEffectEventArgs : YagaEventArgs
	{
		public string EffectName;
		public Entity Entity;
		public int SourceID;
	}
}

/*
 * Event payload with the effect name, entity, float duration and integer source id.
 */
namespace yaga.code.engine
{
	public class StatusEffectEventArgs : YagaEventArgs
	{
		public string EffectName;
		public Entity Entity;
		public float Duration;
		public int SourceID;
	}
}

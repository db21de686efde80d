/*
 * Event payload with the target entity and a personality id string.
 */
namespace yaga.code.engine
{
	public class ReputationChangedEventArgs : YagaEventArgs
	{
		public Entity Target;
		public string PersonalityID;
	}
}

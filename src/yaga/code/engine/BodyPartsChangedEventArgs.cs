/*
 * Event payload carrying an integer change in body parts, BodyPartsDelta.
 */
namespace yaga.code.engine
{
	public class BodyPartsChangedEventArgs : YagaEventArgs
	{
		public int BodyPartsDelta;
	}
}

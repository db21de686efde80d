/*
 * Event payload carrying a reference to the dropped bread entity.
 */
namespace yaga.code.engine
{
	public class BreadDropedEventArgs : YagaEventArgs
	{
		public Entity BreadEntity;
	}
}

/*
 * Event payload with no fields; listeners can tell it apart only by its event.
 */
namespace yaga.code.engine
{
	public class ShouldClearQuadTreeEventArgs : YagaEventArgs
	{
	}
}

/*
 * Event payload carrying one boolean value, StaggerState.
 */
namespace yaga.code.engine
{
	public class StaggerEventArgs : YagaEventArgs
	{
		public bool StaggerState;
	}
}

/*
 * Event payload carrying the selected option index, in the field ChoiseIndex.
 */
namespace yaga.code.engine
{
	public class SudiceDialogOptionsSelectedEventArgs : YagaEventArgs
	{
		public int ChoiseIndex;
	}
}

/*
 * Event payload carrying a single integer blood spill intensity.
 */
namespace yaga.code.engine
{
	public class BloodSpillIntensityEventArgs : YagaEventArgs
	{
		public int BloodSpillIntensity;
	}
}

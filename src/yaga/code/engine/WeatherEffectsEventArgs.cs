/*
 * Event payload carrying the new WeatherConditions.
 */
using yaga.code.game;

namespace yaga.code.engine
{
	public class WeatherEffectsEventArgs : YagaEventArgs
	{
		public WeatherConditions NewWeatherConditions;
	}
}

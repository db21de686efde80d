/*
 * Lists weather states, with None as the zero default and Snow and Rain as 1 and 2.
 */
using yaga.code.utils;

namespace yaga.code.game
{
    public enum WeatherConditions
    {
        None = 0,
        Snow,
        Rain,
    }
}

/*
 * Marks a luck event as good, bad or random, Good being zero.
 */
using yaga.code.utils;

namespace yaga.code.game.buffs
{
	public enum LuckEventType
	{
		Good = 0,
		Bad,
		Random
	}
}

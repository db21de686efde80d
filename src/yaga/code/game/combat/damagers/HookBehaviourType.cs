/*
 * Hook behaviour options, HookBehaviourTypeDefault being zero, then HeavyNoPull and AllPullIvan.
 */
using yaga.code.utils;

namespace yaga.code.game.combat.damagers
{
	public enum HookBehaviourType
	{
		HookBehaviourTypeDefault = 0,
		HookBehaviourTypeHeavyNoPull,
		HookBehaviourTypeAllPullIvan,
	}
}

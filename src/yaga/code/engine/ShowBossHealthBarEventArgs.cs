/*
 * Event payload with the boss entity and its CharacterStats for the health bar.
 */
using yaga.code.game.behaviours;

namespace yaga.code.engine
{
	public class ShowBossHealthBarEventArgs : YagaEventArgs
	{
		public Entity Entity;
		public CharacterStats CharStats;
	}
}

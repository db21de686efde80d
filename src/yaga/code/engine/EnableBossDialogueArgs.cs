/*
 * Event payload with the boss entity, its YagaRoom and the BossMovementType to use.
 */
using yaga.code.game.behaviours.dialogue;
using yaga.code.game.map_generation;

namespace yaga.code.engine
{
	public class EnableBossDialogueArgs : YagaEventArgs
	{
		public Entity BossEntity;
		public YagaRoom room;
		public BossMovementType MovementType;
	}
}

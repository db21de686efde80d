/*
 * Serializable subtypes of death options, CrossroadDeathOption being zero.
 */
using yaga.code.game.quest;

namespace yaga.code.game.scriptable_objects.narrative
{
	[System.Serializable]
	public enum DeathOptionSubtype
	{
		CrossroadDeathOption = 0,
		MagicItemOption,
		WorldFlagOption
	}
}

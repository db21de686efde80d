/*
 * Chapter categories with fixed values: MainQuest 0, Secondary 1, OneShot 2.
 */
using playground.code.ecs;
using yaga.code.game.quest;
using yaga.code.game.user_data;
using yaga.code.utils;

namespace yaga.code.game.scriptable_objects.narrative
{
	public enum ChapterType
	{
		MainQuest = 0,
		Secondary = 1,
		OneShot = 2
	}
}

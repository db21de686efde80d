using UnityEngine;


namespace yaga.code.game.behaviours.dialogue
{
	/// <summary>
	/// Selects which source of conditions a dynamic dialogue choice is checked against.
	/// </summary>
	public enum CheckType
	{
		Quest = 0,	//quests flags condition based
		Chapter,	//chapters state condition based
		QuestFlag,	//quest flags value condition based
		WorldFlag,	//world flags value condition based
		Fallback,	//fallback options condition based
		GlobalFlag	//global flags value condition based
	}
}

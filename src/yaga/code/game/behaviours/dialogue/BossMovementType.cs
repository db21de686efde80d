/*
 * Picks a boss movement kind, Jump as the zero default or Run.
 */
using UnityEngine;
using yaga.code.game.quest;

namespace yaga.code.game.behaviours.dialogue
{
	public enum BossMovementType
	{
		Jump = 0,
		Run
	}
}

/*
 * Declares an empty behaviour that adds nothing to YagaBehaviour.
 */
namespace yaga.code.game.behaviours
{
	using yaga.code.engine;
	using yaga.code.game.managers;

	using UnityEngine;

	internal class BossRoom : YagaBehaviour
	{
	}
}

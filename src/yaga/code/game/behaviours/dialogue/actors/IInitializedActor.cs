/*
 * Contract for dialogue actors that expose a parameterless Init call.
 */
using UnityEngine;

namespace yaga.code.game.behaviours.dialogue.actors
{
	public interface IInitializedActor
	{
		void Init();
	}
}

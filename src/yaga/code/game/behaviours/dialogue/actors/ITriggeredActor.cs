/*
 * Contract for dialogue actors triggered with any number of string parameters, including none.
 */
using UnityEngine;

namespace yaga.code.game.behaviours.dialogue.actors
{
	public interface ITriggeredActor
	{
		void Trigger(params string[] parameters);
	}
}

/*
 * Contract for dialogue triggers fired with a variable list of string parameters.
 */
namespace yaga.code.game.behaviours.dialogue.triggers
{
	public interface ITrigger
	{
		void Trigger(params string[] parameters);
	}
}

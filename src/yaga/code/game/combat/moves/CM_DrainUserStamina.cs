/*
 * Empties the source entity's stamina when an event named AnimationEvent arrives, spending its
 * whole CurrentStamina through UseStamina; the animation name is not checked.
 */
using static yaga.code.game.Strings;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;

namespace yaga.code.game.combat.moves
{
	public class CM_DrainUserStamina : CombatMoveScript
	{
		[YagaProperty(Strings.AnimationEvents.Path)]
		public string AnimationEvent;
		
		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			if (eventName == AnimationEvent)
			{
				CharacterStats stats = sourceEntity.GetComponent<CharacterStats>();
				stats.UseStamina(stats.CurrentStamina);
			}
		}
	}
}

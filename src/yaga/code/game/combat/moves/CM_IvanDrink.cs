/*
 * When AnimationEvent fires, posts the drink sound event and then a HealthRegeneration event for a
 * share of the source's MaxWillpower spread over RegenerationDuration.
 */
using static yaga.code.game.Strings;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;

namespace yaga.code.game.combat.moves
{
	public class CM_IvanDrink : CombatMoveScript
	{
		[YagaProperty(AnimationEvents.Path)]
		public string AnimationEvent;
		
		[Range(0f, 1f)]
		[Header("Percent from max health")]
		public float HealthRegenerated;

		public float RegenerationDuration = 0.1f;
		
		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
			if (eventName == AnimationEvent)
			{
				sourceEntity.PostSelfEvent(Events.PlayIvanDrinkSFX);

				var stats = sourceEntity.GetComponent<CharacterStats>();
				// HealthRegenerated is a 0 to 1 fraction; for example, 0.25 with MaxWillpower 80
				// regenerates 20.
				var healthToRegenerate = HealthRegenerated * stats[Stat.MaxWillpower];
				sourceEntity.PostSelfEvent(Events.HealthRegeneration, new HealthRegenerationEventArgs
				{
					HealthRegenerated = healthToRegenerate,
					Duration = RegenerationDuration
				});
			}
		}
	}
}

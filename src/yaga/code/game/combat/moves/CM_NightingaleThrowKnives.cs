/*
 * Picks the knife count at move start from the entity's health ratio and chains
 * "throw_knife_short" animations, using "throw_knife_with_recovery" for the final throw.
 */
namespace yaga.code.game.combat.moves
{
	using behaviours;
	using combat.datatypes;
	using engine;
	using UnityEngine;

	public class CM_NightingaleThrowKnives: CombatMoveScript
	{
		public int NoOfKnivesLevel_1 = 3;
		public int NoOfKnivesLevel_2 = 4;
		public int NoOfKnivesLevel_3 = 5;
		
		/// <summary>
		/// The count is reset at the start of each move, so it does not carry over if the same script instance is reused.
		/// </summary>
		int currentKniveCount = 0;
		int maxKniveCount = 0;
		
		public override void OnCombatMoveStart()
		{
			base.OnCombatMoveStart();
			currentKniveCount = 0;
			
			var characterState = sourceEntity.GetComponent<CharacterStats>();
			// Below 0.33 uses level 3, below 0.66 uses level 2, and anything else uses level 1;
			// with the defaults, a ratio of 0.5 gives 4 knives.
			if (characterState.HealthRatio < 0.33)
			{
				maxKniveCount = NoOfKnivesLevel_3;
			}
			else if (characterState.HealthRatio < 0.66)
			{
				maxKniveCount = NoOfKnivesLevel_2;
			}
			else
			{
				maxKniveCount = NoOfKnivesLevel_1;
			}
		}
		
		public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
		{
			base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

			if (animationName == "throw_knife_short" && eventName == "Complete")
			{
				currentKniveCount++;
	                    
				// The subtraction of one leaves room for the recovery throw. Example: with a max
				// of 3, if the move opens with a short throw, the first completion gives a count
				// of 1 < 2 so another short throw plays, and the second gives 2 so the recovery
				// throw plays, 3 throws in all.
				if (currentKniveCount < maxKniveCount - 1)
				{
					ChangeEntityAnimation("throw_knife_short");
				}
				else
				{
					ChangeEntityAnimation("throw_knife_with_recovery");
				}
			}
		}
	}
}

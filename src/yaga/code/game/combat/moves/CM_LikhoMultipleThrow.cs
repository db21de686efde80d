/*
 * A knife-throw sequence that gets longer as the source's health drops. At move start, HealthRatio
 * selects how many throws to make. Animation-complete events then chain "laugh" into repeated
 * "short_ranged_throw" and finish with "short_ranged_throw_with_recovery".
 */
using UnityEngine;
using static yaga.code.game.Strings;
using yaga.code.game.combat.datatypes;
using yaga.code.game.behaviours;
using yaga.code.engine;


namespace yaga.code.game.combat.moves
{
    public class CM_LikhoMultipleThrow : CombatMoveScript
    {
        int currentKniveCount;
        int maxKniveCount;

        public int NoOfKnivesLevel_1 = 3;
        public int NoOfKnivesLevel_2 = 4;
        public int NoOfKnivesLevel_3 = 5;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            // Resetting the count here makes each cast start from zero.
            currentKniveCount = 0;
            CharacterStats stats = sourceEntity.GetComponent<CharacterStats>();

            // The thresholds are strict. A HealthRatio of 0.5 selects level 2 (4 by default),
            // exactly 0.33 also selects level 2, and exactly 0.66 selects level 1.
            if(stats.HealthRatio < 0.33)
            {
                maxKniveCount = NoOfKnivesLevel_3;
            }
            else if(stats.HealthRatio < 0.66)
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
            if (animationName == "laugh" && eventName == Strings.AnimationEvents.Complete)
            {
                ChangeEntityAnimation("short_ranged_throw", false);
            }
            if (animationName == "short_ranged_throw" && eventName == Strings.AnimationEvents.Complete)
            {
                currentKniveCount++;

                // currentKniveCount is reset in OnCombatMoveStart, so each cast begins from zero.
                if (currentKniveCount < maxKniveCount - 1)
                {
                    ChangeEntityAnimation("short_ranged_throw", false);
                }
                else
                {
                    this.ChangeEntityAnimation("short_ranged_throw_with_recovery", false);
                }
            }
        }
    }
}

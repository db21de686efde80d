/*
 * Replays the frost bolt shot until the count reaches NumberOfBolts - 1, then switches to the
 * version with recovery.
 */
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.engine;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;
using Spine;
using yaga.code.game.behaviours;
using yaga.code.game.content;

namespace yaga.code.game.combat.moves
{
    class CM_StuhacBossBolt : CombatMoveScript
    {
        public int NumberOfBolts = 3;
        private int currentBoltCount;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam,
            string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam); 

            if (animationName == "shoot_frost_bolt" && eventName == "Complete")
            {
                currentBoltCount++;
                // With NumberOfBolts 3, the first completion makes the count 1 and replays the
                // shot. The second makes it 2 and plays the recovery version, whose different name
                // keeps it out of the count.
                if (currentBoltCount < (NumberOfBolts - 1))
                {
                    ChangeEntityAnimation("shoot_frost_bolt", false);
                }
                else
                {
                    ChangeEntityAnimation("shoot_frost_bolt_with_recovery", false);
                }
   
            }
        }

    }
}

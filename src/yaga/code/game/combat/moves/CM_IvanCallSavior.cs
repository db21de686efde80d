/*
 * When AnimationEvent fires, instantiates the Savior prefab at the first player's position with no
 * rotation; the position passes through a Vector2, so z is 0. Other event names are ignored.
 */
using static yaga.code.game.Strings;
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    public class CM_IvanCallSavior : CombatMoveScript
    {
        [YagaProperty(AnimationEvents.Path)]
        public string AnimationEvent;

        public GameObject Savior;
        
        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (eventName != AnimationEvent)
            {
                return;
            }

            Vector2 playerPosition = Globals.Instance.CurentGameState.Players[0].transform.position;
            
            Object.Instantiate(Savior, playerPosition, Quaternion.identity);
        }
    }
}

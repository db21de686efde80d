/*
 * Revives the first player through a helper character's animation. When the configured animation
 * starts, the savior's stats go into god mode. When that animation fires the configured event
 * while ShouldRevive is set, god mode is turned off, the flag is cleared and player 0 is revived
 * with HealthQuantity.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using DG.Tweening;
using static yaga.code.game.Strings;

namespace yaga.code.game.behaviours
{
    public class SaviorBehaviour : YagaBehaviour
    {
        /// <summary>
        /// Set from outside; the revive happens only on an animation event that arrives while this
        /// is true.
        /// </summary>
        [HideInInspector]
        public bool ShouldRevive = false;

        public string AnimationName;

        [YagaProperty("yaga.code.game.Strings+AnimationEvents.Values")]
        public string AnimationEvent;

        /// <summary>
        /// Passed straight to Revive as a value between 0 and 1, the range the inspector slider
        /// allows.
        /// </summary>
        [Range(0, 1)]
        public float HealthQuantity = 0.25f;
        
        public SaviorBehaviour()
        { }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            switch (eventId)
            {
                case YagaEvents.AnimationEvent:
                    var animArgs = eventArgs as AnimationEventArgs;
                    if(animArgs.AnimationName == AnimationName && animArgs.AnimationEvent == "Start")
                    {
                        //Work: disable savior's hurtbox
                        CharacterStats stats = GetComponent<CharacterStats>();
                        if (stats)
                        {
                            stats.GodMode = true;
                        }
                    }

                    if(animArgs.AnimationName == AnimationName && animArgs.AnimationEvent == AnimationEvent && ShouldRevive)
                    {
                        //Work: enable savior hurtbox
                        CharacterStats stats = GetComponent<CharacterStats>();
                        if (stats)
                        {
                            stats.GodMode = false;
                        }
                        ShouldRevive = false; //Avoid multiple Revive call

                        // Only Players[0] is revived, found through the global game state, and it
                        // must have a CharacterState component.
                        Globals.Instance.CurentGameState.Players[0].GetComponent<CharacterState>().Revive(HealthQuantity);
                    }
                    
                    break;
            }
        }
    }
}

/*
 * Waits for the gameplay-start event, then plays a get-up animation and restores the source
 * entity's stats. Update polls the persistent GameplayStart event every frame, passing UniqueName.
 * The handler starts the one-second delay at most once per instance, because the flag is never
 * cleared here, and after the delay "getup" is played. When that animation fires the configured
 * event, willpower is healed and stamina recovered to their current maxima.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    public class CM_WakeUp : CombatMoveScript
    {
        [Strings.YagaProperty(typeof(Strings.AnimationEvents), "Values")] public string AnimantionEvent;
        
        private bool wakeUpStarted = false;

        private string UniqueName = "CM_WakeUp";

        private void Update()
        {
            Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.GameplayStart, UniqueName, HandleGameplayStart);
        }

        private void HandleGameplayStart(YagaEventArgs args)
        {
            if (!wakeUpStarted)
            {
                wakeUpStarted = true;
                StartCoroutine(WakeUp());
            }
        }

        private IEnumerator WakeUp()
        {
            yield return new WaitForSeconds(1);
            ChangeEntityAnimation("getup", false);
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            // Both the animation name and the event name must match, so the same event name coming
            // from any other animation is ignored.
            if (animationName == "getup" && eventName == AnimantionEvent)
            {
                var stats = sourceEntity.GetComponent<CharacterStats>();
                stats.HealUp(stats[Stat.MaxWillpower], true);
                stats.RecoverStamina(stats[Stat.MaxStamina]);
            }
        }
    } 
}

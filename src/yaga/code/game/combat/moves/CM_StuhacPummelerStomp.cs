/*
 * When the configured animation event fires, spawns a stomp wave at the source entity and hands it
 * the source and the current target.
 */
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;
using Spine.Unity;
using UnityEngine;

namespace yaga.code.game.combat.moves
{
    public class CM_StuhacPummelerStomp : CombatMoveScript
    {
        public GameObject StuhaWaveDMG;
        [Strings.YagaProperty("yaga.code.game.Strings+AnimationEvents.Values")]
        public string AnimationEvent;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            if (eventName == AnimationEvent)
            {
                GameObject waveDMGInstance = StuhaWaveDMG.Spawn(sourceEntity.transform.position);
                DMG_StuhacWave stuhWave = waveDMGInstance.GetComponent<DMG_StuhacWave>();
                Damager damager = GetComponent<Damager>();

                stuhWave.Source = sourceEntity;
                // The wave gets whatever target is current at spawn time, which may be null.
                stuhWave.Target = state.CurrentTarget;

            }

        }


    }
}

/*
 * Keeps the source hidden for a random time, then plays "unhide". The "hide" animation's Complete
 * event starts the hidden phase with a target time between MinTime and MaxTime. Each OnUpdate then
 * adds the entity's elapsed game time, and once the total reaches the target it switches to the
 * non-looping "unhide" animation and leaves the hidden phase.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.vfx;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    internal class CM_Hide : CombatMoveScript
    {
        public float MaxTime = 3f;
        public float MinTime = 1f;

        private float elapsedTime;
        private float targetTime;

        private bool hidden;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            hidden = false;
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam,
            int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (animationName == "hide" && eventName == "Complete")
            {
                hidden = true;
                elapsedTime = 0f;
                // Unity's float Random.Range includes both ends; for example, MinTime 1 and
                // MaxTime 3 give a wait anywhere from 1 to 3.
                targetTime = Random.Range(MinTime, MaxTime);
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            if (!hidden)
            {
                return;
            }

            elapsedTime += YagaTime.GetElapsedGameTime(sourceEntity);
            if (elapsedTime >= targetTime)
            {
                Unhide();
                // Cleared right after Unhide so the animation change is requested only once per
                // hide.
                hidden = false;
            }
        }

        private void Unhide()
        {
            ChangeEntityAnimation("unhide", false);
        }
    }
}

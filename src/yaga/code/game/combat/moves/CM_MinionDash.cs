/*
 * A dash move that turns off auto-aim for its active phase and freezes animation-driven
 * translation once it hits the player. AnticipationEnd saves and disables AutoAim and arms the
 * collision check, and RecoveryStart restores AutoAim. A collision with an object tagged "ivan"
 * after anticipation sets stopMovement, after which OnUpdate zeroes AnimationTranslationFlag every
 * frame.
 */
using UnityEngine;
using yaga.code.game.combat.datatypes;
using yaga.code.engine;
using static yaga.code.game.Strings;

namespace yaga.code.game.combat.moves
{
    class CM_MinionDash : CombatMoveScript
    {
        private bool savedAutoAim;
        private bool stopMovement;
        private bool anticipationFinished;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            // Both flags are reset per cast so a stop from an earlier dash does not carry over.
            stopMovement = false;
            anticipationFinished = false;
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            if (eventName == Strings.AnimationEvents.AnticipationEnd)
            {
                // The saved value is only meaningful after AnticipationEnd. RecoveryStart writes
                // it back, so the dash direction is not re-aimed while the dash is active.
                savedAutoAim = movementData.AutoAim;
                movementData.AutoAim = false;
                anticipationFinished = true;
            }
            else if (eventName == Strings.AnimationEvents.RecoveryStart)
            {
                movementData.AutoAim = savedAutoAim;
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            if (stopMovement)
            {
                // This is written on every update rather than once, so translation stays at zero
                // for the rest of the move.
                movementData.AnimationTranslationFlag = 0.0f;
            }
        }

        public override void OnSourceEntityEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSourceEntityEvent(eventId, eventArgs);
            switch (eventId)
            {
                case YagaEvents.CollisionEvent:
                    {
                        OnCollision(eventArgs);
                        break;
                    }

            }
        }

        private void OnCollision(YagaEventArgs eventArgs)
        {
            CollisionEventArgs args = eventArgs as CollisionEventArgs;
            bool isIvan = args.CollidedWith.HasTag("ivan");

            if (!isIvan)
                return;

            // Hits during anticipation are ignored, so touching the player before the dash begins
            // does not stop it.
            if (this.anticipationFinished)
            {
                this.stopMovement = true;
            }
        }
    }
}

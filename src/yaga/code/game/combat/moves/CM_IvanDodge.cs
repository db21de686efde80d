/*
 * Locks movement for the dodge but lets the player re-aim it. From start until the "InstantTurn"
 * animation event, each OnUpdate with a nonzero input direction recomputes facing through
 * ComputeFacing(true). Move end posts MovementUnlock to pair with the MovementLock posted at
 * start.
 */
using UnityEngine;
using yaga.code.game.combat.datatypes;

namespace yaga.code.game.combat.moves
{
    internal class CM_IvanDodge : CombatMoveScript
    {
        private bool trackInput;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();
            trackInput = true;
            sourceEntity.PostSelfEvent(Strings.Events.MovementLock);
        }

        public override void OnCombatMoveEnd()
        {
            base.OnCombatMoveEnd();
            sourceEntity.PostSelfEvent(Strings.Events.MovementUnlock);
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam,
            string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (eventName == "InstantTurn")
            {
                // After this event input no longer changes facing for the rest of the move;
                // trackInput becomes true again only on the next start.
                trackInput = false;
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            TryToInstantTurn();
        }

        private void TryToInstantTurn()
        {
            if (!trackInput)
            {
                return;
            }

            if (movementData.InputDirection != Vector2.zero)
            {
                movementData.ComputeFacing(true);
            }
        }
    }
}

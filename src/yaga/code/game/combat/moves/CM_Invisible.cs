/*
 * Makes the source entity invisible and cancels nearby enemies' active moves. When AnimationEvent
 * arrives it posts Invisibility with Duration, then takes the enemies YagaPhysics reports within
 * radius 5 on targetMask and force-cancels each one's active move.
 */
using Pathfinding;
using static yaga.code.game.Strings;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    internal class CM_Invisible : CombatMoveScript
    {
        [YagaProperty(AnimationEvents.Path)]
        public string AnimationEvent = string.Empty;

        public float Duration = 2f;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam,
            string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            if (eventName != AnimationEvent)
            {
                return;
            }

            sourceEntity.PostSelfEvent(Events.Invisibility, new InvisibilityEventArgs
            {
                Duration = Duration
            });

            var colliders =
                YagaPhysics.GetAllEnemies(sourceEntity.transform.position, 5, targetMask, out int enemiesFound);
            // Bounded by enemiesFound, the count the helper reports, rather than by the array's
            // length.
            for (int i = 0; i < enemiesFound; i++)
            {
                var c = colliders[i];

                // Each found collider is expected to have CombatMoves; the result is used without
                // a null check.
                var combatMoves = c.GetComponent<CombatMoves>();
                combatMoves.ForceCancelActiveMove(false);
            }
        }
    }
}

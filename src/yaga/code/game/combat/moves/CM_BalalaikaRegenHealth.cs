/*
 * A heal-over-time move. On start it caches the source entity's stats and combat moves and spawns
 * an optional VFX. Each Update heals PerSecAmount times the elapsed game time while health is
 * below full and duration remains, then switches once to heal_end. Completing heal_start switches
 * to the heal_loop animation. A stagger event starts the Staggered move with the heal_stagger
 * animation.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    class CM_BalalaikaRegenHealth : CombatMoveScript
    {
        public GameObject VFX = null;

        public float PerSecAmount = 1;
        /// <summary>
        /// This value is counted down in place on the component, so it holds the remaining time,
        /// not the configured total.
        /// </summary>
        public float MaxHealDuration = 5.0f;
        
        private CharacterStats stats;
        private CombatMoves cm;
        private bool triggeredEndAnim;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();

            stats = sourceEntity.GetComponent<CharacterStats>();
            cm = sourceEntity.GetComponent<CombatMoves>();

            if (VFX)
            {
                VFX.Spawn(sourceEntity.transform);
            }
        }

        void Update()
        {
            //If stats or full health OR time finished.
            if (stats && stats.HealthRatio != 1 && MaxHealDuration > 0)
            {
                float elapsed = YagaTime.GetElapsedGameTime(sourceEntity);
                // Example: with PerSecAmount 1 and a 0.02 frame, 0.02 health is healed and the
                // duration drops from 5 to 4.98. The last frame is not clamped, so it can run
                // slightly past the limit.
                stats.HealUp(PerSecAmount * ((elapsed)), false);
                MaxHealDuration -= elapsed;
            }
            else if(!triggeredEndAnim)//we want to stop it regardless of the end time to handle health balance
            {
                // The flag makes the end animation play once, even though Update keeps landing in
                // this branch.
                triggeredEndAnim = true;
                ChangeEntityAnimation("heal_end",false);
            }
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (animationName == "heal_start" && eventName == "Complete")
            {
                ChangeEntityAnimation("heal_loop", true);
            }
        }

        public override void OnSourceEntityEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSourceEntityEvent(eventId, eventArgs);

            if (eventId == (uint)CharacterStatsComponent.Events.Stagger)
            {
                // A stagger interrupts the heal by asking the entity's CombatMoves to start the
                // Staggered move.
                cm.ExecuteCombatMove("Staggered",
                    "heal_stagger");
            }
        }
    }
}

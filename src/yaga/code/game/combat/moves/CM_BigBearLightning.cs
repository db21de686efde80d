/*
 * Runs a lightning attack in three animation phases. When the start animation completes, a looping
 * animation begins; each loop peak spawns a bolt at a random point near the current target. Each
 * loop completion counts one strike, and when the count reaches NoOfLightningStrikes the end
 * animation plays. Each bolt is given the source entity.
 */
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.moves;
using yaga.code.game.scriptableobjects.enemies;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.combat.moves
{
    public class CM_BigBearLightning : CombatMoveScript
    {
        public float LightningOffset = 3;
        public float LightningDelay = 0.2f;
      
        /// <summary>
        /// The end animation starts on the loop completion that brings the counter to this value;
        /// with 3 it starts after the third loop.
        /// </summary>
        public int NoOfLightningStrikes = 1;
        public GameObject Lighning;
        private int currentLightningCount;
        public override void OnAnimationEvent(string animationName, string eventName, float floatParam,
            int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            
            if (animationName == Strings.Animations.BigBearLightningStart && eventName == Strings.AnimationEvents.Complete)
            {
                ChangeEntityAnimation(Strings.Animations.BigBearLightningLoop, true);
            }
            else if (animationName == Strings.Animations.BigBearLightningLoop && eventName == Strings.AnimationEvents.Complete)
            {
                currentLightningCount++;
                if (currentLightningCount == NoOfLightningStrikes)
                {
                    ChangeEntityAnimation(Strings.Animations.BigBearLightningEnd, false);
                }
            }
            else if (animationName == Strings.Animations.BigBearLightningLoop && eventName == Strings.AnimationEvents.AnimationPeak)
            {
                SpawnLightning();
            }
        }
        private void SpawnLightning()
        {
            // Requires a current target, since its transform is read directly.
            Vector2 position = state.CurrentTarget.transform.position;
            Vector2 targetPosition = position + RandomTargetOffset();
            
            var lighning = Lighning.Spawn(targetPosition);
            var lightningBehaviour = lighning.GetComponent<PerunLightningBoltBehaviour>();
            lightningBehaviour.SourceEntity = sourceEntity;
        }
        
        private Vector2 RandomTargetOffset()
        {
            // insideUnitCircle has length at most 1, so with an offset of 3 the bolt lands
            // anywhere up to 3 units from the target.
            return LightningOffset * Random.insideUnitCircle;
        }
    }
}

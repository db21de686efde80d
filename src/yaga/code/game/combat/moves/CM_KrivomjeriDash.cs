/*
 * Extends the minion dash so it leaves fire damagers along its path. After the configured
 * animation event, OnUpdate spawns FireDamagers at the source each time it has moved
 * SpawnDistanceInterval in a straight line from the last spawn point.
 */
using UnityEngine;
using yaga.code.game.ais.minions;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components.characterstate;
using yaga.code.game.utils;
using static yaga.code.game.Strings;
namespace yaga.code.game.combat.moves
{
    class CM_KrivomjeriDash : CM_MinionDash
    {
        public GameObject FireDamagers;
        public float SpawnDistanceInterval;

        [Strings.YagaProperty(typeof(AnimationEvents))]
        public string AnimationEvent;


        private Vector2 startingPostion;
        private bool startSpawningDamagers;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (eventName == this.AnimationEvent)
            {
                startSpawningDamagers = true;
                // Distance is measured from where the source stood when the event fired.
                startingPostion = sourceEntity.transform.position;
            }
        }
        

        public override void OnUpdate()
        {
            base.OnUpdate();
            
            if(startSpawningDamagers)
            {
                float currentDistance = Vector2.Distance(startingPostion, sourceEntity.transform.position);
                // For example, with an interval of 1 and movement of 0.3 per frame, a spawn
                // happens on the fourth frame at 1.2. Measuring restarts from that position, so
                // the extra 0.2 is dropped.
                if(currentDistance >= SpawnDistanceInterval)
                {
                    startingPostion = sourceEntity.transform.position;
                    FireDamagers.Spawn(sourceEntity.transform.position);
                }

            }

        }

    }
}

/*
 * Throws a volley of spears at the current target. On the configured throw event, a coroutine
 * spawns NoOfSpears launch effects, then spawns the same number of landing spears at the target's
 * predicted position. Each landing spear gets a staggered delay, the anticipation and offset
 * values, and a layer mask built from the target's layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using static yaga.code.game.Strings;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    class CM_KikimoraChargedThrow : CombatMoveScript
    {
        public int NoOfSpears = 5;
        public float TimeBetweenArrows = 0.3f;
        public GameObject SpearLaunchGO;
        public GameObject SpearGO;

        public string ThrowAnimation;
        public string ThrowEvent;
        public float AnticipationTime = 1f;
        public float SpearOffset = 0.3f;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            if (animationName == ThrowAnimation && eventName == ThrowEvent && state.CurrentTarget != null)
            {
                StartCoroutine(ShootSpears());

                
            }
        }

        
        IEnumerator ShootSpears()
        {
            for(int i = 0; i< NoOfSpears;i++)
            {
                GameObject go = SpearLaunchGO.Spawn(sourceEntity.transform.position);
                // Each launch effect is tilted by a random angle between -10 and 10 degrees, with
                // the effects spawned 0.02 s apart.
                go.transform.rotation = Quaternion.Euler(0, 0, Random.Range(-10f, 10f));
                yield return new WaitForSeconds(0.02f);
            }
            LandSpears();
        }

        void LandSpears()
        {
            for (int i = 0; i < NoOfSpears; i++)
            {
                // The target is checked again because the volley waits several frames before
                // landing; with no target, no spears land.
                if (state.CurrentTarget)
                {
                    Vector2 position = GetFuturePlayerPos();
                    var spear = SpearGO.Spawn(position);
                    var script = spear.GetComponent<KikimoraSpearBehaviour>();
                    if(script && state.CurrentTarget)
                    {
                        // Delays are staggered by index: five spears at 0.3 s get 0, 0.3, 0.6, 0.9
                        // and 1.2 s.
                        script.Delay = i * TimeBetweenArrows;
                        script.PlayerEntity = state.CurrentTarget.GetComponent<Entity>();
                        script.AnticipationTime = AnticipationTime;
                        script.SpearOffset = SpearOffset;
                        // Shifts 1 by the layer index to get a mask, so layer 8 gives 256.
                        script.TargetLayer = 1 << state.CurrentTarget.gameObject.layer;
                    }
                }
            }
        }

        Vector2 GetFuturePlayerPos()
        {
            if (state.CurrentTarget == null)
            {
                return sourceEntity.transform.position;
            }
            var movementData = state.CurrentTarget.GetComponent<MovementData>();
            Vector3 focus = new Vector3(movementData.Facing.x, movementData.Facing.y, state.CurrentTarget.position.z);
            // Predicts where the target will be after AnticipationTime by moving along its facing
            // at its desired speed. For a target at z 0, facing (1,0), speed magnitude 4 and 1 s
            // put the spear 4 units ahead.
            Vector3 position = state.CurrentTarget.position + (focus.normalized * movementData.DesiredSpeed.magnitude * AnticipationTime);
            return position;
        }

    }
}

/*
 * A behaviour-tree condition that passes only when the agent has a Target and two YagaPhysics
 * checks on Layer both return true: CheckAreaAroundPointIsFree around the agent with Radius, and
 * FreeLaneToTarget from the agent to the target with LaneWidth and LaneLength.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.game.utils;


namespace yaga.code.game.nodecanvas {
    [Category("Yaga")]
    [Name("Has Lane To Target")]
    [Icon("yaga")]
    public class HasLaneToTargetCondition : ConditionTask {


        [BlackboardOnly]
        [RequiredField]
        public BBParameter<GameObject> Target;

        [RequiredField]
        public LayerMask Layer;

        [RequiredField]
        public BBParameter<float> LaneWidth;

        [RequiredField]
        public BBParameter<float> LaneLength;

        [RequiredField]
        public BBParameter<float> Radius;

        protected override bool OnCheck()
        {
            // If no target is bound, or the bound GameObject is null, the check fails without
            // running any physics query.
            if (Target != null && Target.value != null) {

                // Both results are computed before they are combined, so the lane query runs even
                // when the area check fails.
                bool bStart = YagaPhysics.CheckAreaAroundPointIsFree(this.agent.transform, Layer, Radius.value);
                bool bPath = YagaPhysics.FreeLaneToTarget(this.agent.transform, Target.value.transform, Layer, LaneWidth.value, LaneLength.value);
                
                    return bStart && bPath;
                }

            return false;
            }
        }

    }

/*
 * A condition that returns YagaPhysics.LineOfSight from the agent to Target on Layer, after
 * guarding against a missing target or agent.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.game.utils;
using Behaviour = NodeCanvas.BehaviourTrees.BehaviourTree;


namespace yaga.code.game.nodecanvas {
    [Category("Yaga")]
    [Name("Has Line of Sight")]
    [Icon("yaga")]
    public class HasLineOfSightCondition : ConditionTask          
    {
        
        [BlackboardOnly]
        [RequiredField]
        public BBParameter<GameObject> Target;

        [RequiredField]
        public LayerMask Layer;
        
        protected override bool OnCheck()
        {
           
            // The && chain short-circuits, so LineOfSight is reached only when the target and the
            // agent, and their transforms, are all non-null.
            return Target.value != null && 
                Target.value.transform != null &&
                agent != null &&
                agent.transform != null && 
                YagaPhysics.LineOfSight(this.agent.transform, Target.value.transform, Layer);

        }

    }
}

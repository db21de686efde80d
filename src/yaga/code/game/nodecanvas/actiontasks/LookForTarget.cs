/*
 * Searches around the agent for the closest target in TargetLayer within SearchRadius, using
 * YagaPhysics.GetClosestVisibleTarget with EnvironmentLayer. It writes the result to Target and
 * succeeds only when a target is found.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas.actiontasks
{
    [Name("Look for Target")]
    [Category("Yaga")]
    [Icon("yaga")]
    public class LookForTarget : ActionTask
    {
        [RequiredField]
        public BBParameter<float> SearchRadius;
        
        [RequiredField]
        public BBParameter<LayerMask> TargetLayer;
        
        [RequiredField]
        public BBParameter<LayerMask> EnvironmentLayer;
        
        public BBParameter<UnityEngine.GameObject> Target;

        protected override string info
        {
            get { return "Look in range " + SearchRadius + " for target " + TargetLayer + " and save it to:" + Target; }
        }
        
        protected override void OnExecute()
        {
            base.OnExecute();
            UnityEngine.GameObject foundTarget = YagaPhysics.GetClosestVisibleTarget(agent.transform.position, SearchRadius.value, TargetLayer.value, EnvironmentLayer.value);
            // Target is overwritten even with null, so a failed search clears an earlier result.
            Target.value = foundTarget;
            EndAction( foundTarget != null );
        }

        public override void OnDrawGizmosSelected()
        {
            // Draws the search radius in the editor while the task is selected; the check skips
            // drawing when no agent is bound yet.
            if (agent != null)
            {
                Gizmos.DrawWireSphere(agent.transform.position, SearchRadius.value);
            }
        }
    }
}

/*
 * Action that reads a leader Transform from the blackboard by name and writes a random point near
 * it to RandomPos. The task fails when the leader is absent.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace yaga.code.game.nodecanvas
{
    [Icon("yaga")]
    [Name("Generate a random position around leader", 0)]
    [Category("Yaga")]
    public class GenerateRandomPositionNearLeader : ActionTask
    {
        [BlackboardOnly]
        public BBParameter<Vector2> RandomPos;
        [RequiredField]
        public string LeaderName;

        protected override void OnExecute()
        {
            base.OnExecute();
            var leaderTransform = blackboard.GetValue<Transform>(LeaderName);
            if (leaderTransform == null)
            {
                EndAction(false);
                return;
            }

            // Two independent unit-disc samples are combined: up to 2 units out, minus up to 1, so
            // the offset never exceeds 3 units.
            var randomOnUnitCircle = leaderTransform.position + (Vector3)Random.insideUnitCircle * 2.0f -
                             (Vector3)Random.insideUnitCircle;
            RandomPos.value = randomOnUnitCircle;
            EndAction(true);
        }
    }
    
    
}

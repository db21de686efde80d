/*
 * Action that reads a leader GameObject from the blackboard by name and writes a random point
 * exactly Radius away from it into RandomPos. The task fails if the leader is missing.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace yaga.code.game.nodecanvas
{
    [Icon("yaga")]
    [Name("Generate a random position around point", 0)]
    [Category("Yaga")]
    public class GeneratePositionOnCircleAroundPoint : ActionTask
    {
        [BlackboardOnly]
        public BBParameter<Vector2> RandomPos;
        [RequiredField]
        public string LeaderName;
        public float Radius;

        protected override void OnExecute()
        {
            base.OnExecute();
            var leader = blackboard.GetValue<GameObject>(LeaderName);
            if (leader == null)
            {
                EndAction(false);
                return;
            }

            // theta is uniform over 0 to 2π. With Radius 2 and theta π/2, the point lands 2 units
            // above the leader.
            var theta = Random.Range(0f, 1f) * 2 * System.Math.PI;

            var x = (float)System.Math.Cos(theta) * Radius;
            var y = (float)System.Math.Sin(theta) * Radius;

            RandomPos.value = new Vector2(leader.transform.position.x + x, leader.transform.position.y + y);

            EndAction(true);
        }
    }
}

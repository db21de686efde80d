/*
 * Action that picks a point beside a target and drives the pathfinder there. The point lies along
 * the agent's current bearing from the target, rotated left or right by FlankingAngle. OnExecute
 * computes the offset once. Each OnUpdate adds it to the target's current position, so the flank
 * point moves with the target. The task succeeds once the agent is within one unit of that point.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.game.behaviours;

namespace yaga.code.game.nodecanvas
{
    [Category("Yaga")]
    [Icon("yaga")]
    [Name("Flank Target", 0)]
    public class GenerateFlankPosition : ActionTask
    {
        [RequiredField] public BBParameter<GameObject> FlankingTarget;
        [RequiredField] public BBParameter<float> range = 10.0f;
        [RequiredField] public BBParameter<float> FlankingAngle = 60;

        PathfinderBehaviour pathfindingBehaviour;
        Vector2 offsetFromTarget;

        protected override string OnInit()
        {
            pathfindingBehaviour = agent.gameObject.GetComponent<PathfinderBehaviour>();
            return base.OnInit();
        }
        protected override void OnExecute()
        {
            base.OnExecute();

            GetFlankingOffset();
        }

        protected override string info => $"Flank {FlankingTarget}";

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (FlankingTarget.value == null)
            {
                EndAction(false);
                return;
            }
            var flankedPosition = (Vector2) FlankingTarget.value.transform.position + offsetFromTarget;
            pathfindingBehaviour.PathfindingTarget = flankedPosition;
            if (Vector2.Distance(flankedPosition, agent.transform.position) < 1.0f)
            {
                EndAction(true);
            }
        }

        void GetFlankingOffset()
        {
            var diff = (Vector2)(agent.transform.position - FlankingTarget.value.transform.position);
            var normalized = (Vector2)diff.normalized * range.value;
            // Picks the rotation side at random: a roll above 0.5 gives -1 (clockwise), otherwise
            // +1 (counter-clockwise).
            var leftOrRight = (UnityEngine.Random.Range(0.0f, 1.0f) > .5f) ? -1 : +1;
            var angle = leftOrRight * FlankingAngle.value * Mathf.Deg2Rad;
            var sinus = Mathf.Sin(angle);
            var cosinus = Mathf.Cos(angle);
            // Standard 2D rotation of the scaled direction. Example: agent at (10,0), target at
            // the origin, range 10 and angle +60° give the offset (5, 8.66).
            var x = normalized.x * cosinus - normalized.y * sinus;
            var y = normalized.y * cosinus + normalized.x * sinus;
            offsetFromTarget = new Vector2(x,y);
        }
    }
}

/*
 * Action that points the agent's movement input toward an enemy and succeeds at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.game.components;

namespace yaga.code.game.nodecanvas.action_tasks
{
    [Category("Yaga")]
    [Icon("yaga")]
    [Name("Face Enemy", 0)]
    public class FaceEnemy : ActionTask
    {
        [RequiredField]
        public BBParameter<GameObject> Enemy;
        public BBParameter<float> Orientation = 1;

        protected override void OnExecute()
        {
            base.OnExecute();

            var movementData = agent.gameObject.GetComponent<MovementData>();

            var selfPos = movementData.transform.position;
            var targetPos = Enemy.value.transform.position;
            // Unit direction times Orientation: self at (0,0) and enemy at (3,4) give (0.6, 0.8),
            // and Orientation -1 points away. The vectors are 3D, so a difference in z also enters
            // the normalisation.
            movementData.InputDirection = ((targetPos - selfPos).normalized * Orientation.value);
            
            EndAction(true);
        }
    }
}

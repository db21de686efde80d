/*
 * Turns the agent away from an Enemy by writing the normalized enemy-to-agent direction into
 * MovementData.InputDirection. It fails when no Enemy is set and otherwise succeeds at once.
 */
using yaga.code.game.components;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
namespace yaga.code.game.nodecanvas.action_tasks
{
    [Category("Yaga"), Name("FaceAwayFromEnemy")]
    [Icon("Yaga")]
    public class FaceAwayFromEnemy : ActionTask
    {
        public BBParameter<GameObject> Enemy;
        private MovementData movementData;
        protected override string OnInit()
        {
            movementData = agent.GetComponent<MovementData>();
            return base.OnInit();
        }
        protected override void OnExecute()
        {
            base.OnExecute();
            if (Enemy.value == null)
            {
                EndAction(false);
                return;
            }

            // The subtraction is done in 3D, so any z difference also affects the normalized
            // direction.
            Vector3 direction = agent.gameObject.transform.position - Enemy.value.transform.position;
            movementData.InputDirection = direction.normalized;
            EndAction(true);
        }
    }
}

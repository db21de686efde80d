/*
 * Action that asks YagaPhysics for the closest enemy on a layer within a radius and stores its
 * GameObject in Enemy. The task succeeds only when such an enemy is found and accepted.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas.actiontasks
{
    [Icon("yaga")]
    [Category("Yaga")]
    [Name("Get Closest Enemy")]
    public class GetClosestEnemy : ActionTask
    {
        [RequiredField] 
        public BBParameter<float> SearchRadius;
        [RequiredField]
        public BBParameter<LayerMask> Layer;
        public BBParameter<GameObject> Enemy;
        
        protected override void OnExecute()
        {
            base.OnExecute();
            var enemy = YagaPhysics.GetClosestEnemy(agent.transform.position, SearchRadius.value, Layer.value);

            if (enemy)
            {
                var characterStats = enemy.GetComponent<CharacterStats>();

                if (characterStats)
                {
                    // An invisible or underground enemy is rejected and Enemy is cleared. An enemy
                    // with no CharacterStats is accepted as it is.
                    if (characterStats.IsInvisible || characterStats.IsUnderground)
                    {
                        EndAction(false);
                        Enemy.value = null;
                        return;
                    }
                }
                Enemy.value = enemy.gameObject;
            }
            else
            {
                Enemy.value = null;
            }
             

            // Success tracks whether the query returned anything; a rejected enemy has already
            // ended the task with failure above.
            EndAction(enemy != null);
        }
        
    }
}

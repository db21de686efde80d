/*
 * A condition that passes while the agent is not Dead, according to CharacterState, and its
 * CurrentWillpower is strictly below Health.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas.condition_tasks
{

    [Category("Yaga")]
    [Name("Health Lower Than")]
    [Icon("Yaga")]
    public class HealthLowerThan : ConditionTask {

        [RequiredField]
        public float Health;
        CharacterStats stats;
        CharacterState state;

        protected override string OnInit() {
            stats = agent.GetComponent<CharacterStats>();
            state = agent.GetComponent<CharacterState>();
            return base.OnInit();
        }

     
        protected override bool OnCheck() {
            // The comparison uses the absolute CurrentWillpower, not a ratio, so Health is in the
            // same units, and equal values fail.
            return !state.HasActiveState(LifecycleState.Dead) &&
                 stats.CurrentWillpower < Health;
        }
    }
}

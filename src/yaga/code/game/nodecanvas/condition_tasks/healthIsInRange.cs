/*
 * A condition that passes while the agent is not in the Dead lifecycle state and its health
 * percentage lies above HPPercentageMin and at or below HPPercentageMax.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas.condition_tasks
{

    [Category("Yaga")]
    [Name("Health In Range")]
    [Icon("Yaga")]

    public class HealthIsInRange : ConditionTask {

        public float HPPercentageMin;
        [RequiredField]
        public float HPPercentageMax = 100;
        CharacterStats stats;
        CharacterState state;

        protected override string OnInit() {
            stats = agent.GetComponent<CharacterStats>();
            state = agent.GetComponent<CharacterState>();
            return base.OnInit();
        }

     
        protected override bool OnCheck() {
            // HealthRatio is scaled by 100. For example, 0.25 gives 25, which passes for Min 20
            // and Max 100 but fails for Min 25, because the lower bound is exclusive.
            float HpPercent = 100f * stats.HealthRatio;
            return !state.HasActiveState(LifecycleState.Dead) &&
                 HpPercent <= HPPercentageMax &&
                 HpPercent > HPPercentageMin;
        }
    }
}

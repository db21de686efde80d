/*
 * A condition that compares a boss's phase progress with the share of health it has lost. The
 * components are cached once in OnInit and read on each check.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;

namespace yaga.code.game.nodecanvas.condition_tasks
{
    [Category("Yaga")]
    [Name("Boss Phase Done")]
    [Icon("Yaga")]
    public class BossPhaseDone : ConditionTask<Entity>
    {
        public BBParameter<int> MaxBossPhase = 3;
        CombatMoves combatMoves;
        LikhoBehaviour likhoBehaviour;
        CharacterStats stats;

        protected override string OnInit()
        {
            combatMoves = agent.gameObject.GetComponent<CombatMoves>();
            likhoBehaviour = agent.gameObject.GetComponent<LikhoBehaviour>();
            stats = agent.gameObject.GetComponent<CharacterStats>();
            return base.OnInit();
        }

        protected override bool OnCheck()
        {
            // This passes when BossPhase/MaxBossPhase is below the lost-health fraction and
            // BossPhase is under the maximum. For example, with a maximum of 3, phase 1 and
            // HealthRatio 0.6, 0.333 < 0.4 gives true; at phase 3 it always fails.
            return likhoBehaviour.BossPhase / (float)MaxBossPhase.value < (1.0f - stats.HealthRatio) && likhoBehaviour.BossPhase < MaxBossPhase.value;
        }
    }
}

/*
 * Action that scans a circle around the agent and starts a hook-pull combat move on the first
 * lighter target it finds. OnInit caches the agent's components and a 10-slot collider buffer.
 * OnExecute fills the buffer with a non-allocating overlap query, then walks the hits in order. It
 * succeeds on the first match and fails if no hit qualifies.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.game.behaviours;
using yaga.code.engine;
using yaga.code.game.combat;
using UnityEngine;

namespace yaga.code.game.nodecanvas
{
    [Category("Yaga")]
    [Icon("yaga")]
    [Name("Chort Hook Attack", 0)]
    public class ChortHookAttack : ActionTask
    {
        public BBParameter<LayerMask> TargetLayer;
        private CombatMoves combatMoves;
        public BBParameter<float> SearchRange = 6;
        private Collider2D[] hits;
        private CharacterStats chortStats;

        protected override string OnInit()
        {
            combatMoves = agent.gameObject.GetComponent<CombatMoves>();
            chortStats = agent.gameObject.GetComponent<CharacterStats>();
            // The buffer size caps the query: OverlapCircleNonAlloc stores at most 10 colliders,
            // so any further ones in range are never considered.
            hits = new Collider2D[10];
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            var hitCount = Physics2D.OverlapCircleNonAlloc(agent.transform.position, SearchRange.value, hits, TargetLayer.value);
            if (hitCount == 0)
            {
                EndAction(false);
                return;
            }
            for (var i = 0; i < hitCount; i++)
            {
                var hit = hits[i];
                if (hit != null && hit.transform != agent.transform)
                {
                    var other = hit.GetComponent<CharacterStats>();
                    // A candidate needs CharacterStats, willpower above zero and a Weight strictly
                    // lower than the agent's. A target of equal weight is rejected and the scan
                    // moves on.
                    if (other && other.CurrentWillpower > 0.0f)
                    {
                        if (other[Stat.Weight] < chortStats[Stat.Weight])
                        {
                            var cmbtMoves = agent.gameObject.GetComponent<CombatMoves>();
                            cmbtMoves.ExecuteCombatMove("ChortHeal", "hook_pull_start", TargetLayer.value, other.transform);
                            EndAction(true);
                            return;
                        }
                    }
                }
            }
            EndAction(false);
        }
    }
}

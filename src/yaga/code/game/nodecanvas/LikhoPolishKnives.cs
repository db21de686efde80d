/*
 * Lets the boss buff itself with the LikhoBuffSelf move, gated by its phase and health. OnInit
 * caches CombatMoves, LikhoBehaviour and CharacterStats from the agent. OnExecute runs the move
 * only when both tests pass, and ends with success either way, so a skipped buff does not count as
 * a failure.
 */
using NodeCanvas.Framework;
using UnityEngine;
using ParadoxNotion.Design;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.moves;
using yaga.code.game.components;

namespace yaga.code.game.nodecanvas
{
    [Category("Yaga")]
    [Icon("yaga")]
    [Name("Likho buff")]
    public class LikhoPolishKnives : ActionTask
    {
        public BBParameter<UnityEngine.GameObject> Combatant;
        public BBParameter<UnityEngine.GameObject> Target;
        public BBParameter<LayerMask> TargetLayer;

        public BBParameter<int> MaxDamageLevel = 3;
        
        private CombatMoves combatMoves;
        private LikhoBehaviour likhoBehaviour;
        private CharacterStats stats;
        protected override string OnInit()
        {
            combatMoves = agent.gameObject.GetComponent<CombatMoves>();
            likhoBehaviour = agent.gameObject.GetComponent<LikhoBehaviour>();
            stats = agent.gameObject.GetComponent<CharacterStats>();
            
            return base.OnInit();
        }

        protected override string info
        {
            get { return "Likho Buff: <b></b> against " + Target; }
        }

        protected override void OnExecute()
        {
            // BossPhase / MaxDamageLevel is a threshold that the health ratio must exceed. For
            // example, phase 1 of 3 asks for health above one third.
            if ((float)likhoBehaviour.BossPhase / MaxDamageLevel.value < stats.HealthRatio && likhoBehaviour.BossPhase < MaxDamageLevel.value)
            {
                combatMoves.ExecuteCombatMove("LikhoBuffSelf", "polish_knives", TargetLayer.value, Target.value.transform, false);
            }
            EndAction(true);
        }
        
    }
}

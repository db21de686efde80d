/*
 * Has the agent throw a steak at the minion with the lowest HP. OnExecute asks
 * PsoglavWifeBehaviour for that minion and fails if there is none. Otherwise it starts the
 * PsoglavWifeThrowSteak move aimed at the minion's transform. If the resulting active move has
 * that name, it hands the minion's GameObject to the move's CM_PsoglavWifeThrowSteak component
 * before ending with success.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.moves;
using yaga.code.game.components;

namespace yaga.code.game.nodecanvas
{
    [Icon("yaga")]
    [Category("Yaga")]
    [Name("Psoglav Wife Throw Steak")]
    public class PsoglavWifeThrowSteak : ActionTask
    {
        public BBParameter<LayerMask> TargetLayer;
        public BBParameter<float> SearchRange = 6.0f;
        
        private CombatMoves combatMoves;
        private Collider2D[] hits;
        PsoglavWifeBehaviour psoglavWifeBehaviour;

        protected override string OnInit()
        {
            combatMoves = agent.gameObject.GetComponent<CombatMoves>();
            hits = new Collider2D[10];
            psoglavWifeBehaviour = agent.gameObject.GetComponent<PsoglavWifeBehaviour>();
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            CharacterStats choosenMinion = psoglavWifeBehaviour.GetLowestHPMinion();

            if (choosenMinion == null)
            {
                EndAction(false);
                return;
            }
            
            CombatMoves attackCombatMove = agent.gameObject.GetComponent<CombatMoves>();
            attackCombatMove.ExecuteCombatMove("PsoglavWifeThrowSteak", "throw_steak", TargetLayer.value, choosenMinion.transform, false);
            
            CombatMove activeCombatMove = attackCombatMove.ActiveCombatMove;
            // The name check keeps the target from being written into some other move that happens
            // to be active instead of this one.
            if (activeCombatMove && activeCombatMove.Settings.Name == "PsoglavWifeThrowSteak")
            {
                CM_PsoglavWifeThrowSteak psoglavWifeThrowSteak = activeCombatMove.GetComponent<CM_PsoglavWifeThrowSteak>();
                psoglavWifeThrowSteak.TargetPsoglav = choosenMinion.gameObject;
            }
            
            EndAction(true);
        }
    }
}

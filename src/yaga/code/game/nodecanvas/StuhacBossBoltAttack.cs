/*
 * Starts the StuhacBossBolts move on the actor (the Combatant, or the agent when none is set). If
 * the active move has a CM_StuhacBossBolt component, it gives that component a random bolt count.
 * The task ends with success in the same call.
 */
using NodeCanvas.Framework;
using UnityEngine;
using ParadoxNotion.Design;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.moves;
using yaga.code.game.nodecanvas;

namespace yaga.code.game.nodecanvas
{
    [Icon("yaga")]
    [Category("Yaga")]
    [Name("Stuhac Boss Bolt Attack")]
    public class StuhacBossBoltAttack : ActionTask
    {
        public BBParameter<UnityEngine.GameObject> Combatant;
        public BBParameter<UnityEngine.GameObject> Target;
        public BBParameter<LayerMask> TargetLayer;
        
        public BBParameter<int> MinBolts;
        public BBParameter<int> MaxBolts;
        
        private CombatMoves combatMoves;
        
        protected override void OnExecute()
        {
            UnityEngine.GameObject actor = Combatant.value ?? agent.gameObject;
            
            // CombatMoves is looked up only on the first execution and then kept, so a later
            // change of Combatant still uses the first actor's component.
            if (combatMoves == null)
            {
                combatMoves = actor.GetComponent<CombatMoves>();
            }

            UnityEngine.Transform target = null;
            if(!Target.isNull)
            {
                target = Target.value.transform;
            }
            
            combatMoves.ExecuteCombatMove("StuhacBossBolts", "shoot_frost_bolt", TargetLayer.value, target, false);

            CombatMove combatMove = combatMoves.ActiveCombatMove;
            if (combatMove)
            {
                CM_StuhacBossBolt spawnSteeds = combatMove.GetComponent<CM_StuhacBossBolt>();
                if (spawnSteeds)
                    spawnSteeds.NumberOfBolts = UnityEngine.Random.Range(MinBolts.value, MaxBolts.value + 1);
            }
            
            EndAction(true);
        }
    }
}

/*
 * Starts the KoscheiHorseCharge move on the actor (the Combatant, or the agent when none is set).
 * When the resulting active move carries a CM_KoscheiSpawnSteeds component, the task sets its
 * steed count. It then ends with success in the same call rather than waiting for the move to
 * finish.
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
    [Name("Koschei Steeds Attack")]
    public class KosckeiSpawnSteedsAttack : ActionTask
    {
        public BBParameter<UnityEngine.GameObject> Combatant;
        public BBParameter<UnityEngine.GameObject> Target;
        public BBParameter<LayerMask> TargetLayer;
        
        public BBParameter<int> MinSteeds;
        public BBParameter<int> MaxSteeds;
        
        private CombatMoves combatMoves;
        
        protected override void OnUpdate()
        {
            base.OnUpdate();
        }
        
        protected override void OnExecute()
        {
            UnityEngine.GameObject actor = Combatant.value ?? agent.gameObject;
            combatMoves = actor.GetComponent<CombatMoves>();

            UnityEngine.Transform target = null;
            if(!Target.isNull)
            {
                target = Target.value.transform;
            }
            
            combatMoves.ExecuteCombatMove("KoscheiHorseCharge", "channel_start", TargetLayer.value, target, false);

            CombatMove combatMove = combatMoves.ActiveCombatMove;
            if (combatMove)
            {
                CM_KoscheiSpawnSteeds spawnSteeds = combatMove.GetComponent<CM_KoscheiSpawnSteeds>();
                if (spawnSteeds)
                    spawnSteeds.NumberOfSteeds = UnityEngine.Random.Range(MinSteeds.value, MaxSteeds.value + 1);
            }
            
            EndAction(true);
        }
    }
}

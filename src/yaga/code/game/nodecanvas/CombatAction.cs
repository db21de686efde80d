/*
 * Action that runs one named combat move for a combatant, which defaults to the task's agent, and
 * keeps running until that move is no longer active. OnExecute looks up the combatant's components
 * and fails at once if the move is in cooldown. Otherwise it starts the move against the optional
 * target and layer mask. OnUpdate then polls the move's state.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.components;

namespace yaga.code.game.nodecanvas
{
    [Category("Yaga")]
    [Icon("yaga")]
    [Name("Combat Action", 0)]
    public class CombatAction : ActionTask
    {
        public BBParameter<GameObject> Combatant; // Optional - if not provided, Agent is used
        [RequiredField] public string Animation;

        [RequiredField] public string CombatMove;
        public BBParameter<GameObject> Target;
        public BBParameter<LayerMask> TargetLayer;

        // Private Fields
        private CharacterStats charStats;
        private CombatMoves combatMoves;
        /// <summary>
        /// Protected so that derived tasks can reach the combatant's Entity. OnExecute reassigns it
        /// on every run.
        /// </summary>
        protected Entity entity;
        protected override string info => $"CombatMove: <b>{CombatMove}</b> against {Target}";

        protected override void OnExecute()
        {
            // Use BT owner if no Combatant was provided
            var combatant = Combatant.value ?? agent.gameObject;

            charStats = combatant.GetComponent<CharacterStats>();
            combatMoves = combatant.GetComponent<CombatMoves>();
            entity = combatant.GetComponent<Entity>();

            // Check cooldown
            if (combatMoves.IsCombatMoveInCooldown(CombatMove))
            {
                EndAction(false);
                return;
            }

            // Process target
            Transform targetTransform = null;
            if (!Target.isNull)
            {
                targetTransform = Target.value.transform;
            }

            // Process layer
            var targetLayerMask = TargetLayer.value;

            combatMoves.ExecuteCombatMove(CombatMove, Animation, targetLayerMask, targetTransform);
            charStats.PushStats();
            
            var path = combatant.GetComponent<PathfinderBehaviour>();
            // Once the move has started, any current path is destroyed. A combatant without a
            // PathfinderBehaviour skips this step.
            if (path)
            {
                path.DestroyCurrentPath();
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Success is reported only once CombatMoves no longer lists the move as active; this
            // method never ends the task with failure.
            if (!combatMoves.HasActiveMove(CombatMove))
                EndAction(true);
        }
    }
}

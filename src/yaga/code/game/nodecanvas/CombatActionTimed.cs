/*
 * Action that chases a blackboard target and fires a combat move once the target is within range,
 * or stops after a fixed duration. OnInit caches CombatMoves and the pathfinder. Each OnUpdate
 * measures the 2D distance to the target. It then either executes the move and succeeds, or points
 * the pathfinder at the target again so the agent keeps closing in.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.game.combat;
using yaga.code.game.components;
using yaga.code.game.behaviours;
using Random = UnityEngine.Random;

namespace yaga.code.game.nodecanvas
{
    [Icon("yaga")]
    [Category("Yaga")]
    [Name("Combat Action Timed", 0)]
    public class CombatActionTimed : ActionTask
    {
        [BlackboardOnly] public BBParameter<float> AttackRange;

        [PopupField(new object[] { "yaga.code.game.Strings+CombatMoveNames.Values" })]
        [RequiredField]
        public string CombatMoveName;

        [RequiredField]
        public LayerMask TargetMask;

        [RequiredField]
        public string CombatMoveAnimation;
        [RequiredField]
        public float MaxAttackDuration;

        [BlackboardOnly]
        public BBParameter<GameObject> GOTarget;

        private CombatMoves combatMoves;
        private PathfinderBehaviour pathfinder;

        protected override string OnInit()
        {
            combatMoves = agent.GetComponent<CombatMoves>();
            pathfinder = agent.GetComponent<PathfinderBehaviour>();
            return base.OnInit();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // elapsedTime runs from the start of the task; once it passes MaxAttackDuration, the
            // task ends with success rather than failure.
            if (elapsedTime > MaxAttackDuration)
            {
                EndAction(true);
            }

            var distance = Vector2.Distance(agent.transform.position, GOTarget.value.transform.position);
            // The comparison is strict: with AttackRange 2, a target exactly 2 units away is still
            // pursued rather than attacked.
            if (distance < AttackRange.value)
            {
                combatMoves.ExecuteCombatMove(CombatMoveName, CombatMoveAnimation, TargetMask.value, GOTarget.value.transform);
                EndAction(true);
            }
            else
            {
                pathfinder.PathfindingObjectTarget = GOTarget.value;
            }
            
        }
    }
}

/*
 * Action that asks the global position-selection system for a position relative to a target entity
 * and writes it to a blackboard Vector2. The inspector's filter list is first combined into one
 * flag value. The caller's Entity is cached in OnInit and is passed along with the target's Entity
 * on each run.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.entitysystems;
using yaga.code.game.utils;

namespace NodeCanvas.Tasks.Actions
{
    [Category("✫ Blackboard")]
    [Description("Get the value from the Positioning System and set it to a blackboard Vector2 variable")]
    public class GetTargetFromPositioningSystem : ActionTask
    {

        [BlackboardOnly]
        public BBParameter<Vector2> posVariable;
        [BlackboardOnly]
        public BBParameter<GameObject> targetGO;
        public List<PositionFilters> Filters;

        Entity callerEntity;
        PositionFilters filters;

        protected override string OnInit()
        {
            callerEntity = agent.gameObject.GetComponent<Entity>();
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            PositionFilters filters = PositionFilters.Undefined;
            // Filters must be non-null. Its entries are OR-ed together starting from Undefined, so
            // an empty list leaves Undefined and [A, B] yields A | B.
            foreach (var filter in Filters) 
            {
                filters |= filter;
            }

            if (targetGO.value != null)
            {
                var targetId = targetGO.value.GetComponent<Entity>();
                posVariable.value = Globals.Instance.PositionSelectionSystem.GetPositionUsingFilter(filters, callerEntity, targetId);
            }
            else
            {
                // With no target, the agent's own position is written instead, and its z component
                // is dropped in the conversion to Vector2.
                posVariable.value = agent.gameObject.transform.position;
            }
            EndAction();
        }
    }
}

/*
 * Sets Poludnica's dash direction when the move is set up. She dashes away from the target if a
 * short ray that way meets no environment, and otherwise toward the centre of the room she is in.
 * A dash toward the centre turns her collider off for the dash, and both the end and cancel paths
 * turn it back on if it was fetched. The chosen vector goes into MovementData.InputDirection, and
 * facing is recomputed from it.
 */
using System;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.map_generation;
using yaga.code.game.spline;
using yaga.code.game.utils;
using static yaga.code.game.Strings;
using random = UnityEngine.Random;

namespace yaga.code.game.combat.moves
{
    public class CM_PoludnicaDash : CombatMoveScript
    {
        public LayerMask EnvironmentMask;
        private bool isDashingTowardsRoomCenter;
        private Collider2D poludnicaCollider;

        public override void OnCanceled()
        {
            base.OnCanceled();
            if ((bool)poludnicaCollider)
            {
                poludnicaCollider.enabled = true;
            }
        }

        public override void OnCombatMoveEnd()
        {
            base.OnCombatMoveEnd();
            if ((bool)poludnicaCollider)
            {
                poludnicaCollider.enabled = true;
            }
        }

        public override void Setup(Entity sourceEntity, CombatMoveState state, CombatMoveData settings, MovementData movementData, CombatMoveInstanceData instanceData, LayerMask targetMask, float attackSpeed)
        {
            base.Setup(sourceEntity, state, settings, movementData, instanceData, targetMask, attackSpeed);
            movementData.InputDirection = GetDashDirection(movementData);
            movementData.ComputeFacing(true);
            // isDashingTowardsRoomCenter is written only by GetDashDirection, so this check
            // depends on the call above.
            if (isDashingTowardsRoomCenter)
            {
                poludnicaCollider = sourceEntity.GetComponent<Collider2D>();
                poludnicaCollider.enabled = false;
            }
        }

        private Vector2 GetDashDirection(MovementData movementData)
        {
            RaycastHit2D[] results = new RaycastHit2D[10];
            Vector2 vector = sourceEntity.transform.position - state.CurrentTarget.transform.position;
            // Only the hit count matters: any environment collider within 3 units along the away
            // direction counts as blocked. Neither returned vector is normalized.
            int num = Physics2D.RaycastNonAlloc(sourceEntity.transform.position, vector, results, 3f, EnvironmentMask);
            if (num == 0)
            {
                isDashingTowardsRoomCenter = false;
                return vector;
            }

            isDashingTowardsRoomCenter = true;
            return GetCurrentRoom().transform.position - sourceEntity.transform.position;
        }

        private YagaRoom GetCurrentRoom()
        {
            // Walks up from the entity's parent to the nearest ancestor that holds a YagaRoom, and
            // returns null when there is none.
            for (Transform transform = sourceEntity.transform.parent; transform != null; transform = transform.parent)
            {
                YagaRoom component = transform.GetComponent<YagaRoom>();
                if ((bool)component)
                {
                    return component;
                }
            }
            return null;
        }
    }
}

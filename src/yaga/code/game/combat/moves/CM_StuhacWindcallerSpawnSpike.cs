/*
 * At each Peak event, spawns a spike where the current target is predicted to be, or at the source
 * entity when there is no target.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    public class CM_StuhacWindcallerSpawnSpike : CombatMoveScript
    {
        public GameObject SpikeGO;
        public float AnticipationTime;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (eventName == "Peak")
            {
                SpikeGO.Spawn(GetFuturePlayerPos());
            }
        }

        private Vector2 GetFuturePlayerPos()
        {

            if (state.CurrentTarget == null)
            {
                return sourceEntity.transform.position;
            }

            MovementData targetMD = state.CurrentTarget.GetComponent<MovementData>();

            float x = targetMD.Facing.x;
            float y = targetMD.Facing.y;
            Vector3 look = new Vector3(x, y, state.CurrentTarget.position.z);

            // Leads the target along its facing by speed times AnticipationTime. Facing (-1, 0),
            // speed 3 and AnticipationTime 0.5 give a point 1.5 units to the target's left, and z
            // is dropped on return.
            Vector3 newTargetPos = state.CurrentTarget.position + look.normalized * targetMD.DesiredSpeed.magnitude * AnticipationTime;

            return newTargetPos;
        }

    }
}

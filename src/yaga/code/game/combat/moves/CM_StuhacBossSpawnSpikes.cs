/*
 * On each Peak event, spawns one of two spike prefabs where the current target is predicted to be.
 * The spike is registered with the boss and also given a reference back to it.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    public class CM_StuhacBossSpawnSpikes : CombatMoveScript
    {
        public GameObject SpikeSimple;
        public GameObject SpikeWithSurprise;
        public float AnticipationTime;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam,
            string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (eventName == "Peak")
            {

                // The float overload of Random.Range includes both ends, and values below 0.5 pick
                // SpikeSimple, about half the time.
                var prefab = Random.Range(0f, 1f) < 0.5 ? SpikeSimple : SpikeWithSurprise;
                GameObject go = prefab.Spawn(GetFuturePlayerPos());
                StuhacBossSpikeBehaviour spike = go.GetComponent<StuhacBossSpikeBehaviour>();
                StuhacBossBehaviour boss = sourceEntity.GetComponent<StuhacBossBehaviour>();

                boss.AddSpike(spike.gameObject);
                spike.ParentBoss = boss;
            }
        }

        private Vector2 GetFuturePlayerPos()
        {

            if (state.CurrentTarget == null)
            {
                return sourceEntity.transform.position;
            }
            else
            {
                MovementData targetMD = state.CurrentTarget.GetComponent<MovementData>();

                float x = targetMD.Facing.x;
                float y = targetMD.Facing.y;
                Vector3 look = new Vector3(x, y, state.CurrentTarget.position.z);

                // Facing plus the target's z is normalised and scaled by speed times
                // AnticipationTime, and returning Vector2 drops z. Facing (0, 1), speed 2 and
                // AnticipationTime 1 put the spike 2 units above the target.
                Vector3 newTargetPos = state.CurrentTarget.position + look.normalized * targetMD.DesiredSpeed.magnitude * AnticipationTime;

                return newTargetPos;
            }
        }
    }
}

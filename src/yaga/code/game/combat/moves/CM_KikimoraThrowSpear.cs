/*
 * Throws a single spear at the current target in two stages. The throw event spawns a launch
 * effect and subscribes to its events. When that effect raises its Peak animation event, a spear
 * is spawned at the target's predicted position. The prediction is therefore taken at the effect's
 * peak, not at the moment of the throw.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;
using static yaga.code.game.Strings;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    class CM_KikimoraThrowSpear : CombatMoveScript
    {
        public GameObject SpearLaunchGO;
        public GameObject SpearGO;
        public string ThrowAnimation;
        public string ThrowEvent;
        public float AnticipationTime = 0.5f;

        private void OnSpearLaunchEvent(uint eventId, YagaEventArgs eventArgs)
        {
            // Only AnimationEvent messages from the launch effect are handled, and only the Peak
            // event spawns the landing spear.
            if (eventId != YagaEvents.AnimationEvent) return;

            var args = eventArgs as AnimationEventArgs;
            if (args.AnimationEvent == "Peak")
            {
                if (state.CurrentTarget)
                {
                    Vector2 position = GetFuturePlayerPos();
                    var spear = SpearGO.Spawn(position);
                    var spearBehaviour = spear.GetComponent<KikimoraSpearBehaviour>();
                    if (spearBehaviour && state.CurrentTarget != null)
                    {
                        // The spear's target mask is a single bit at the target's layer index.
                        spearBehaviour.TargetLayer = 1 << state.CurrentTarget.gameObject.layer;
                    }
                }
                
            }
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);
            if(animationName == ThrowAnimation && eventName == ThrowEvent)
            {
                var fx = SpearLaunchGO.Spawn(sourceEntity.transform.position);
                var entity = fx.GetComponent<Entity>();
                entity.RegisterForEvents(OnSpearLaunchEvent);
            }
        }

        Vector2 GetFuturePlayerPos()
        {
            if(state.CurrentTarget == null)
            {
                return sourceEntity.transform.position;
            }
            var movementData = state.CurrentTarget.GetComponent<MovementData>();
            Vector3 focus = new Vector3(movementData.Facing.x, movementData.Facing.y, state.CurrentTarget.position.z);
            // Leads the target by its facing direction times its desired speed over
            // AnticipationTime, 0.5 s by default, so speed 4 puts the spear 2 units ahead.
            Vector3 position = state.CurrentTarget.position + (focus.normalized * movementData.DesiredSpeed.magnitude * AnticipationTime);
            return position;
        }

    }
}

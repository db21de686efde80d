/*
 * At the "Peak" animation event, pulls the current target toward the source and marks it as
 * seduced. The pull happens only when there is a target with an Entity within the move's effective
 * range. In that case it cancels the target's active move, posts a pushback aimed toward the
 * source and switches the target's animation. When the move ends after a pull, the target's
 * pushed-back state is removed.
 */
namespace yaga.code.game.combat.moves
{
    using UnityEngine;
    using yaga.code.game.utils;
    using yaga.code.engine;
    using yaga.code.engine.systems;
    using yaga.code.game.behaviours;
    using yaga.code.game.combat.datatypes;

    class CM_Seduce : CombatMoveScript
    {
        public GameObject VFXSeducePrefab;

        bool pulling;

        Entity enemy;
        public override void OnAnimationEvent(
            string animationName,
            string eventName,
            float floatParam,
            int intParam,
            string stringParam)
        {
            base.OnAnimationEvent(
                animationName,
                eventName,
                floatParam,
                intParam,
                stringParam);

            if(eventName != "Peak")
            {
                return;
            }
            PullIvan();
        }

        void PullIvan()
        {
            if (!state.CurrentTarget) 
            {
                return;
            }

            enemy = state.CurrentTarget.GetComponent<Entity>();
            if(!enemy)
            {
                return;
            }

            // Points from the target to the source; its length is the range that gates the pull.
            Vector3 direction = sourceEntity.transform.position - state.CurrentTarget.position;
            float distance = direction.magnitude;
            if(distance > settings.EffectiveActionRange)
            {
                return;
            }

            AddVFX(enemy);
            pulling = true;

            // The source's weight is divided by 100 before being passed as the pusher weight.
            float weight = movementData.Weight;
            weight /= 100.0f;

            var combatMoves = enemy.GetComponent<CombatMoves>();
            combatMoves.ForceCancelActiveMove();
            // The pusher is placed on the far side of the target from the source, so a pushback
            // away from it carries the target toward the source and stops about 2 units short.
            // With the source at (0,0) and the target at (5,0), the pusher sits at (10,0) and the
            // distance is 3. A target already within 2.1 units moves the 0.1 minimum.
            enemy.PostSelfEvent(
                YagaEvents.PushbackEvent,
                new PushbackEventArgs
                {
                    Distance = Mathf.Max(distance - 2f,0.1f),
                    PusherPosition = state.CurrentTarget.position - (Vector3)direction,
                    PushbackCurve = Globals.Instance.GameFeelTweakables.PullCurve,
                    PusherWeight = weight
                });

            // A target tagged "ivan" loops the blushing animation, and any other target loops
            // idle.
            string animationName = (enemy.HasTag("ivan") ? "blushing" : "idle");
            enemy.PostSelfEvent(YagaEvents.AnimationChanging,
                                new AnimationChangingEventArgs
                                {
                                   AnimationName = animationName,
                                   Loop = true,
                                   TimeScale = 1,
                                });

        }
        void AddVFX(Entity entity)
        {
            Globals.Instance.Events.PostPersistentEvent(YagaEvents.ApplyStatusEffect,
                                                        new StatusEffectEventArgs
                                                        {
                                                            Entity = entity,
                                                            Duration = 3.5f, // duration of move, hardcoded for now
                                                            EffectName = "seduced"
                                                        });
        }
        public override void OnCombatMoveEnd()
        {
            base.OnCombatMoveEnd();
            if (!pulling)
            {
                return;
            }
            CharacterState cs = enemy.GetComponent<CharacterState>();
            cs.RemovePushedBackState();
        }
    }
}

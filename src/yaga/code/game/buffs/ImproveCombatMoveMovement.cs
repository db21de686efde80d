/*
 * Rewrites the speed settings of one combat move as it enters its recovery state. OnApply
 * registers an entity-event handler and OnRemoved unregisters it. When
 * StartRecoveryStateCombatMove names TargetCombatMove, each enabled flag overwrites the matching
 * Speed field (curve, scale or input scale) on the active move's settings. OnRemoved only
 * unregisters the handler, so values written here stay as they were set.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.utils;
using static yaga.code.game.Strings;

namespace yaga.code.game.buffs
{
    class ImproveCombatMoveMovement : BuffEffect
    {
        [YagaProperty(typeof(Strings.CombatMoveNames))]
        public string TargetCombatMove;
        public bool ApplyNewCurve;
        public AnimationCurve NewAnimationCurve;
        public bool ApplyNewScale;
        public float NewSpeedScale = 2f;
        public bool ApplyNewInputScale;
        /// <summary>
        /// Has no default here, so enabling ApplyNewInputScale without setting it writes zero.
        /// </summary>
        public float NewInputScale;

        private Entity buffTarget;
        private IvanCombatMoves ivanCM;

        public ImproveCombatMoveMovement()
        {

        }

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.buffTarget = buffTarget;
            ivanCM = buffTarget.GetComponent<IvanCombatMoves>();
            buffTarget.RegisterForEvents(OnEntityEvents);
        }

        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            buffTarget.UnregisterFromEvents(OnEntityEvents);
        }

        private void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == (uint)YagaEvents.StartRecoveryStateCombatMove)
            {
                CombatMoveEventArgs cme = (eventArgs as CombatMoveEventArgs);
                // The event's move name selects the case, but the writes go to ivanCM's active
                // move settings.
                if(cme.Settings.Name == TargetCombatMove)
                {
                    if (ApplyNewCurve)
                    {
                        ivanCM.ActiveCombatMove.Settings.Speed.Curve = NewAnimationCurve;
                    }

                    if (ApplyNewScale)
                    {
                        ivanCM.ActiveCombatMove.Settings.Speed.Scale = NewSpeedScale;
                    }

                    if (ApplyNewInputScale)
                    {
                        ivanCM.ActiveCombatMove.Settings.Speed.InputScale = NewInputScale;
                    }
                }
            }
        }
    }
}

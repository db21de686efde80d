using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.moves;
using yaga.code.game.data_objects;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    internal class ImproveSickleWhirlwindMovement : BuffEffect
    {
        // Enter your string as a StringKey
        // Normally this would just be a regular string field, but due to the fact that you want these to
        // be localisable, you need to use a string key
        // Because we want names of custom stats to be strictly defined, we can use the YagaPropertyAttribute
        // in Unity, it will display a dropdown box for you to select it. In code, it's just a regular string at that
        // point.
        [Strings.YagaProperty("yaga.code.game.Strings+CombatMoveNames.Values")]
        public string TargetCombatMove;
        /// <summary>
        /// Same approach as ImproveShovelMovement, and it also retunes the damager sweep and the
        /// whirlwind spawn interval.
        /// </summary>
        public float NewSpeedScale = 2;
        public AnimationCurve NewAnimationCurve;
        public float NewDamagerInterval = 0.3f;
        public float NewDamagerSpeed = 0.3f;

        private Entity buffTarget;
        private IvanCombatMoves ivanCM;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.buffTarget = buffTarget;
            this.ivanCM = buffTarget.GetComponent<IvanCombatMoves>();
            buffTarget.RegisterForEvents(OnEntityEvents);
        }
        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            buffTarget.UnregisterFromEvents(OnEntityEvents);
        }

        /// <summary>
        /// Runs on every move start and rewrites the settings only when the started move's name
        /// equals TargetCombatMove.
        /// </summary>
        private void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == GameEvents.OnCombatMoveStarted)
            {
                var args = eventArgs as CombatMoveEventArgs;
                if (args.Settings.Name == this.TargetCombatMove)
                {
                    this.ivanCM.ActiveCombatMove.Settings.Speed.Curve = NewAnimationCurve;
                    this.ivanCM.ActiveCombatMove.Settings.Speed.InputScale = NewSpeedScale;
                    // The active move's GameObject must carry both a Damager and a
                    // CM_IvanScytheWhirlwind, so TargetCombatMove should only name the whirlwind.
                    Damager currD = this.ivanCM.ActiveCombatMove.gameObject.GetComponent<Damager>();
                    // NewDamagerSpeed is a duration: a smaller value makes the arc sweep complete
                    // faster.
                    currD.DamagerData.ArcTotalSweepDuration = NewDamagerSpeed;
                    var currMove = this.ivanCM.ActiveCombatMove.gameObject.GetComponent<CM_IvanScytheWhirlwind>();
                    currMove.TimeBetweenDamagers = NewDamagerInterval;
                }
            }
        }
        
    }
}

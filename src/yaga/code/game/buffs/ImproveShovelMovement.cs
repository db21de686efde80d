using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.combat.moves;
using yaga.code.game.data_objects;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    /// <summary>
    /// This buff class serves as a transition to a better moveset later on.
    /// It sets the shovel drag move to be a lot faster by adjusting the animation curve and speed scale parameters.
    /// It does that by finding the target combat move and adjusting its parameters as soon as the move starts
    /// since that is where the custom stats are held by CMSettings
    /// </summary>
    internal class ImproveShovelMovement : BuffEffect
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
        /// Replaces the curve and input scale on the active move's settings each time the target
        /// move starts, so the value stays the same on every use of the move.
        /// </summary>
        public float NewSpeedScale = 2;
        public AnimationCurve NewAnimationCurve;

        private Entity buffTarget;
        private IvanCombatMoves ivanCM;

        /// <summary>
        /// Caches the target and its IvanCombatMoves once; the handler reads ivanCM later, so the
        /// target must carry that component.
        /// </summary>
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
        /// Only OnCombatMoveStarted is handled, and the active move is read inside that event
        /// because its settings hold the custom stats.
        /// </summary>
        private void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == GameEvents.OnCombatMoveStarted)
            {
                var args = eventArgs as CombatMoveEventArgs;
                // Compared by exact string against the name chosen in the property dropdown; a
                // name that matches nothing leaves the move untouched.
                if (args.Settings.Name == this.TargetCombatMove)
                {
                    // Writes into the active move's own Settings, so the new curve and scale stay
                    // in place after this buff is removed.
                    this.ivanCM.ActiveCombatMove.Settings.Speed.Curve = NewAnimationCurve;
                    this.ivanCM.ActiveCombatMove.Settings.Speed.InputScale = NewSpeedScale;
                }
            }
        }
        
    }
}

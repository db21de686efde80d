/*
 * Grants the buff target XPGain each time a combat move flagged as a magic item starts. OnApply
 * keeps the target and its CharacterStats. Each combat tick polls the global event system for
 * combat-move-started events under UniqueId and hands each one to OnCombatMoveStarted.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Add XP when using magic")]
    class AddXPWhenUsingMagic: BuffEffect
    {
        public float XPGain = 10f;

        CharacterStats state;

        private const string UniqueId = "AddXPWhenUsingMagic";
        
        Entity buffTarget;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.buffTarget = buffTarget;
            state = buffTarget.GetComponent<CharacterStats>();
        }

        public override void OnBuffEvent(global::BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.CombatTick)
            {
                // Events are picked up only when a combat tick arrives, not at the moment they
                // occur.
                Globals.Instance.Events.ProcessPersistentEvents(GameEvents.FwEntityCombatMoveStarted, UniqueId, OnCombatMoveStarted);
            }
            // Base handling runs for every event, without the hit results.
            base.OnBuffEvent(eventId, buffTarget, other);
        }

        void OnCombatMoveStarted(YagaEventArgs eventArgs)
        {
            // Skips the event when OnApply has not stored a target or the target has no
            // CharacterStats.
            if (state == null || buffTarget == null)
                return;

            CombatMoveEventArgs ea = eventArgs as CombatMoveEventArgs;
            if (ea.Settings.IsMagicItem)
            {
                // Each magic move start adds XPGain, which defaults to 10.
                state.AddXP(XPGain);
            }
        }
    }
}

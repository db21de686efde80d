/*
 * Buff effect that restores stamina to its holder whenever a combat move flagged as a magic item
 * starts. OnApply caches the holder and its CharacterStats. Each update asks the global event
 * system to process persistent combat-move-started events under this buff's unique id, which
 * routes them to OnCombatMoveStarted.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Recover stamina when using magic")]
    class RecoverStaminaOnMagicUsed : BuffEffect
    {
        private CharacterStats state;
        public float StaminaRestored = 10f;
        /// <summary>
        /// This key is passed to ProcessPersistentEvents together with the callback.
        /// </summary>
        private const string UniqueId = "RecoverStaminaOnMagicUsed";
        private Entity buffTarget;
        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            this.buffTarget = buffTarget;
            state = buffTarget.GetComponent<CharacterStats>();
        }

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.Update)
            {
                Globals.Instance.Events.ProcessPersistentEvents(Globals.Instance.EventIndexModule.GetEventId(Strings.Events.COMBAT_MOVE_STARTED), UniqueId, this.OnCombatMoveStarted);
            }
            base.OnBuffEvent(eventId, buffTarget, other);
        }

        private void OnCombatMoveStarted(YagaEventArgs eventArgs)
        {
            // Returns without effect if events are processed before OnApply has set the cached
            // references.
            if (state == null || buffTarget == null)
                return;
            CombatMoveEventArgs ea = eventArgs as CombatMoveEventArgs;
            if (ea.Settings.IsMagicItem)
            {
                state.RecoverStamina(StaminaRestored);
            }
        }
    }
}

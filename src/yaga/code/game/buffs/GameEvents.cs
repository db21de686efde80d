using yaga.code.engine;

namespace yaga.code.game.buffs
{
    /// <summary>
    /// Names for the event ids that buff effects read and post; each is the YagaEvents id of the same
    /// meaning.
    /// </summary>
    public static class GameEvents
    {
        public const uint OnStunned = YagaEvents.StunnedEvent;
        public const uint OnPushback = YagaEvents.PushbackEvent;
        public const uint FwDamageParried = YagaEvents.ParryEffect;
        public const uint FwHookFork = YagaEvents.HookHit;
        public const uint FwEntityDoneCombatMove = YagaEvents.CombatMoveEnded;
        public const uint OnCombatMoveEnded = YagaEvents.CombatMoveEnded;
        public const uint FwEntityCombatMoveStarted = YagaEvents.CombatMoveStarted;
        public const uint OnCombatMoveStarted = YagaEvents.CombatMoveStarted;
        public const uint FwEntityExecuteAttack = YagaEvents.CombatMoveStarted;
        public const uint OnBloodSpillIntensity = YagaEvents.BloodSpillIntensity;
        public const uint FwCoinsPickedUp = YagaEvents.CoinsPickedUP;
        public const uint OnRequestWeatherChanges = YagaEvents.StartWeatherEffect;
    }
}

using yaga.code.engine;

namespace yaga.code.game.combat.datatypes
{
    /// <summary>
    /// Names for the event ids that a combat move posts and reads; each is the YagaEvents id of the
    /// same meaning.
    /// </summary>
    public static class EventMessages
    {
        public const uint OnStunned = YagaEvents.StunnedEvent;
        public const uint OnPushedBack = YagaEvents.PushbackEvent;
        public const uint OnPersistentParryEffect = YagaEvents.ParryEffect;
        public const uint OnParryableChanged = YagaEvents.ParryableEvent;
        public const uint OnCombatMoveEnded = YagaEvents.CombatMoveEnded;
        public const uint OnCombatMoveStarted = YagaEvents.CombatMoveStarted;
        public const uint OnCollidersChanged = YagaEvents.CollidersChanged;
        public const uint OnSpawnMoveDamager = YagaEvents.SpawnDamager;
        public const uint OnHighlightTargetRequest = YagaEvents.Targeted;
        public const uint OnAnimationChangeRequested = YagaEvents.AnimationChanging;
        public const uint OnPassedCombatMoveRecoveryStart = YagaEvents.AnimationReachedRecoveryStart;
    }
}

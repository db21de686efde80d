using yaga.code.engine;

namespace yaga.code.game.buffs
{
    /// <summary>
    /// Names for the self-event ids that the buff holder turns into buff events; each is the YagaEvents
    /// id of the same meaning.
    /// </summary>
    public static class Events
    {
        public const uint WasHit = YagaEvents.Hit;
        public const uint HasHit = YagaEvents.HasHitOther;
        public const uint CollisionTouch = YagaEvents.CollisionEvent;
        public const uint HasKilledOther = YagaEvents.HasKilledOther;
        public const uint HasKilled = YagaEvents.HasKilledEnemy;
    }
}

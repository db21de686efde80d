using yaga.code.engine;

namespace yaga.code.game.combat.damagers
{
    /// <summary>
    /// Names for event ids that projectile damagers post; each is the YagaEvents id of the same
    /// meaning.
    /// </summary>
    public static class EventList
    {
        public const uint Internal__Entity__SetAnimation = YagaEvents.AnimationChanging;
        public const uint OnBreadDroped = YagaEvents.BreadDroped;
    }
}

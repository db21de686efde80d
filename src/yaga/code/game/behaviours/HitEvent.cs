using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// The id of the event that an entity gets when it is hit.
    /// </summary>
    public static class HitEvent
    {
        public const uint ID = YagaEvents.Hit;
    }
}

using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// The id of the event that an entity gets when damage is done on it.
    /// </summary>
    public static class DamageDoneOnTargetEvent
    {
        public const uint ID = YagaEvents.Hit;
    }
}

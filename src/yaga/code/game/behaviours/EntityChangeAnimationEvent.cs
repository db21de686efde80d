using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// The id of the request that makes an entity change its animation.
    /// </summary>
    public static class EntityChangeAnimationEvent
    {
        public const uint ID = YagaEvents.AnimationChanging;
    }
}

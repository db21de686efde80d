using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// The id of the animation event that an entity's animation playback posts.
    /// </summary>
    public static class AnimationChangedEvent
    {
        public const uint ID = YagaEvents.AnimationEvent;
    }
}

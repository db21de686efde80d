namespace yaga.code.game.managers.animationState
{
    /// <summary>
    /// The names of the events that an entity's animation playback posts for the clip it plays.
    /// </summary>
    public static class CachedAnimationState
    {
        public const string EventComplete = "Complete";
    }
}

namespace yaga.code.engine
{
    /// <summary>
    /// Names of the animation events that an entity's animation playback posts: the clip's start
    /// and completion, and the "Pickup" event that items' clips carry.
    /// </summary>
    public static class AnimationEventNames
    {
        public const string Start = "Start";
        public const string Pickup = "Pickup";
        public const string Complete = "Complete";
    }
}

namespace yaga.code.engine
{
    /// <summary>
    /// Turns a GameEvents member into the bus id that it stands for.
    /// </summary>
    public static class GameEventsProcessor
    {
        public static uint EventIdToId(GameEvents gameEvent)
        {
            return (uint)gameEvent;
        }
    }
}

namespace yaga.code.engine.UI
{
    /// <summary>
    /// The id of the event that shows a boss health bar.
    /// </summary>
    public class ShowBossHealthBarEvent
    {
        public const uint ID = YagaEvents.ShowBossHealthBar;
    }
}

using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// The id of the event that enables a boss dialogue.
    /// </summary>
    public static class EnableBossDialogue
    {
        public const uint ID = YagaEvents.EnableBossDialogue;
    }
}

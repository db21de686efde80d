using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Holds CharacterStatsComponent.Events, the character stats event ids that combat moves cast.
    /// </summary>
    public class CharacterStatsComponent
    {
        /// <summary>
        /// Each member is the YagaEvents id it names.
        /// </summary>
        public enum Events : uint
        {
            Stagger = YagaEvents.StaggeredEvent,
        }
    }
}

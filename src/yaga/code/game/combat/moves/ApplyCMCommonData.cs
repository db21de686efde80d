using yaga.code.engine;

namespace yaga.code.game.combat.moves
{
    /// <summary>
    /// Holds ApplyCMCommonData.Events, the ids that moves applying common data post.
    /// </summary>
    public class ApplyCMCommonData
    {
        /// <summary>
        /// Each member is the YagaEvents id it names.
        /// </summary>
        public enum Events : uint
        {
            AddCooldown = YagaEvents.TriggerCooldown,
        }
    }
}

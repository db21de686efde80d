using yaga.code.engine;

namespace yaga.code.game.combat
{
    /// <summary>
    /// Holds HintEvents.Events, the ids of the hints that Ivan's combat moves request.
    /// </summary>
    public class HintEvents
    {
        /// <summary>
        /// Each member is the YagaEvents id of the UI hint it requests.
        /// </summary>
        public enum Events : uint
        {
            NoStamina = YagaEvents.ShakeStaminaBarUI,
            CombatMoveInCooldown = YagaEvents.ShakeItemCooldownUI,
        }
    }
}

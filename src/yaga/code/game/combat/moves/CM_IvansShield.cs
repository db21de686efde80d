using yaga.code.engine;

namespace yaga.code.game.combat.moves
{
    /// <summary>
    /// Holds the id of the event posted when Ivan's shield is hit.
    /// </summary>
    public class CM_IvansShield
    {
        public const uint IVANSSHIELD_HIT = YagaEvents.IvansShieldWasHit;
    }
}

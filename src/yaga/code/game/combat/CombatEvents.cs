using yaga.code.engine;

namespace yaga.code.game.combat
{
    /// <summary>
    /// Names for combat event ids that character state, damagers and buffs use; each is the YagaEvents
    /// id of the same meaning.
    /// </summary>
    public static class CombatEvents
    {
        public const uint AttackResult = YagaEvents.AttackResult;
        public const uint ENABLE_SHIELD_DASH = YagaEvents.AddShieldDash;
        public const uint RECEIVE_PUSHBACK = YagaEvents.PushbackEvent;
        public const uint ON_HEAVY_HIT = YagaEvents.HookHit;
        public const uint CombatMoveEnded = YagaEvents.CombatMoveEnded;
        public const uint CombatMoveStarted = YagaEvents.CombatMoveStarted;
        public const uint HitResults = YagaEvents.EntityDamaged;
    }
}

/*
 * Because each member is a const, its YagaEvents value is built into every caller at compile time,
 * and these ids overlap with the other alias classes: Entity_Dies, for example, equals
 * EventIds.KILLED and EventIdentifiers.StatDeathEvent.
 */
using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Event-id names that behaviours write as EventId.X; each is the YagaEvents id of the same
    /// meaning.
    /// </summary>
    public static class EventId
    {
        public const uint Entity_Dies = YagaEvents.EntityKilled;
        public const uint Combat_AttackReleased = YagaEvents.HammerReleased;
        /// <summary>
        /// The cancel name carries the HammerReturned id, so it equals any other alias set from
        /// HammerReturned.
        /// </summary>
        public const uint Combat_AttackCanceled = YagaEvents.HammerReturned;
        public const uint Entity_Hit = YagaEvents.Hit;
        public const uint Pathfinding_RecalculateWithBounds = YagaEvents.UpdateGridForObject;
        public const uint Animation_Change = YagaEvents.AnimationChanging;
        public const uint Animation_Event = YagaEvents.AnimationEvent;
        public const uint Combat_BossDetected = YagaEvents.ShowBossHealthBar;
        public const uint Console_RequestHideHints = YagaEvents.HideHints;
        public const uint Inventory_SecondaryWeaponChanged = YagaEvents.SecondaryWeaponChanged;
        public const uint Weapon_HammerChanged = YagaEvents.HammerChanged;
        public const uint Inventoy_MagicItemChanged = YagaEvents.MagicItemChanged;
    }
}

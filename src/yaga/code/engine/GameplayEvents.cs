/*
 * Gameplay names for event ids: each constant equals a YagaEvents id, so code that posts under one
 * name and reads under another still meets on the same number.
 */
namespace yaga.code.engine
{
    /// <summary>
    /// Names for gameplay event ids that behaviours, the game state and items use; each is the
    /// YagaEvents id of the same meaning.
    /// </summary>
    public static class GameplayEvents
    {
        public const uint LevelLoaded = YagaEvents.LevelGenerationCompleted;
        public const uint EndEncounter = YagaEvents.CombatEncounterCleared;
        public const uint EntityInteractedWith = YagaEvents.InteractedWith;
        public const uint TransitionToAnotherRoom = YagaEvents.TransitionToAnotherRoom;
        /// <summary>
        /// Despite its name, this is the UpdateGridForObject id.
        /// </summary>
        public const uint ReturnColliderBoundsToUnwalkable = YagaEvents.UpdateGridForObject;
        public const uint CancelledMove = YagaEvents.CombatMoveCancelled;
        public const uint AnimationEvent = YagaEvents.AnimationEvent;
        /// <summary>
        /// This is the same id as Entity.EventDeath, so passing it to Entity.PostSelfEvent marks
        /// that entity dead.
        /// </summary>
        public const uint NPCDeath = YagaEvents.EntityKilled;
        public const uint HideIvanUI = YagaEvents.HideIvanUI;
        public const uint ShowIvanUI = YagaEvents.ShowIvanUI;
        public const uint ShowBossHealthBar = YagaEvents.ShowBossHealthBar;
        public const uint ItemReceived = YagaEvents.ItemReceived;
        public const uint ItemDrop = YagaEvents.ItemDrop;
        public const uint ItemGift = YagaEvents.ItemGift;
        /// <summary>
        /// This is StartTradeStackAnimation, a different id from ItemGift above.
        /// </summary>
        public const uint TriggerItemGift = YagaEvents.StartTradeStackAnimation;
        public const uint CoinsPickedUp = YagaEvents.CoinsPickedUP;
    }
}

using yaga.code.engine;

namespace yaga.code.game.gameplay
{
    /// <summary>
    /// Event ids that the game actions cast from this enum; each member is the YagaEvents id it names.
    /// </summary>
    public enum YagaEventIds : uint
    {
        CoinsChanged = YagaEvents.CoinsChanged,
        BodyPartsChanged = YagaEvents.BodyPartsChanged,
        BadLuckStrike = YagaEvents.BadLuckVFXPeak,
        HammerLost = YagaEvents.WeaponDestroyedByLikho,
        UpdateHUDAll = YagaEvents.UpdateItemsUIDisplay,
        AwardXP = YagaEvents.AwardXP,
        AwardBadLuck = YagaEvents.AwardBadLuck,
        ItemSpawned = YagaEvents.ItemSpawned,
        ItemReceived = YagaEvents.ItemReceived,
        WorldCharmChanged = YagaEvents.AddWorldCharm,
    }
}

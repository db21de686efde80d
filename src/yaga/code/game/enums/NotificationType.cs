/*
 * Notification kinds, first in received and lost pairs with Received even and Lost odd from 0 to
 * 11, then single events up to MoneyLost at 17.
 */
using yaga.code.utils;

namespace yaga.code.game.enums
{
    public enum NotificationType
    {
        CharmReceived = 0,
        CharmLost,
        WeaponReceived,
        WeaponLost,
        ItemActiveReceived,
        ItemActiveLost,
        ItemPasiveReceived,
        ItemPasiveLost,
        ForgeRelatedItemReceived,
        ForgeRelatedItemLost,
        QuestLogReceived,
        QuestLogLost,
        ReputationModified,
        BabaYagaInfluence,
        NewWorldFlag,
        BadLuckGained,
        MoneyChanged,
        MoneyLost
	}
}

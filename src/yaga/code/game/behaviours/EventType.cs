using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    /// <summary>
    /// Event-id names that the HUD item and luck displays read; each is the YagaEvents id of the same
    /// meaning.
    /// </summary>
    public static class EventType
    {
        public const uint PlayerSpawned = YagaEvents.NewPlayerSpawned;
        public const uint YagaEvent_IvanStartedInteractingWith = YagaEvents.HideIvanUI;
        public const uint YagaEvent_IvanStoppedInteractingWith = YagaEvents.ShowIvanUI;
        public const uint YagaEvent_IvanStartedAbility = YagaEvents.StartDialogueConversation;
        public const uint YagaEventCurrentItemCounter = YagaEvents.InventoryChanged;
        public const uint YagaEvent_IvanStoppedAbility = YagaEvents.DialogueUIWasHidden;
        public const uint YagaEventItemUnlocked = YagaEvents.UpdateItemsUIDisplay;
        public const uint YagaEvent_IvanStartInteractingWithRestricted = YagaEvents.ShakeLuckBarUI;
    }
}

using Xunit;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

public class EventIdTests
{
    // The event bus does not build yet (YagaEventArgs waits for game types that are still missing), so
    // this goes through Strings.Events and the EventIndexModule that Globals holds. Buffs listen for
    // string names (RecoverStaminaOnMagicUsed: COMBAT_MOVE_STARTED) and post them (PushbackOnEvent:
    // PUSHBACK); the combat move posts EventMessages.OnCombatMoveStarted and CharacterState reads
    // CharacterEvents.Pushback.
    [Fact]
    public void EventNamesThatBuffsLookUpMeetTheIdsThatMovesAndCharacterStateUse()
    {
        var index = new EventIndexModule();
        Assert.Equal(EventMessages.OnCombatMoveStarted, index.GetEventId(Strings.Events.COMBAT_MOVE_STARTED));
        Assert.Equal(CharacterEvents.Pushback, index.GetEventId(Strings.Events.PUSHBACK));
    }
}

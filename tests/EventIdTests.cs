using UnityEngine;
using Xunit;
using yaga.code.game.buffs;
using yaga.code.game.utils;

public class EventIdTests : HostedGame
{
    /// <summary>
    /// GameActions posts a world charm as YagaEventIds.WorldCharmChanged; the level's world charms
    /// system reads it as EventIDs.BUFF_ADDED_WORLD_CHARMS and takes the charm on.
    /// </summary>
    [Fact]
    public void AWorldCharmPostedUnderOneNameReachesTheSystemThatReadsItUnderAnother()
    {
        var charm = Globals.Content.WorldCharms.GetById("charm_world_enemies_strength");
        Globals.Instance.GameActions.AddWorldCharm(charm);
        EngineLoop.Frames(1);

        Assert.Contains(charm, Object.FindObjectOfType<WorldCharmsSystem>().ActiveCharms);
    }
}

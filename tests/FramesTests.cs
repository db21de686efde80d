using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using yaga.code.engine;
using yaga.code.engine.ui.menus;
using yaga.code.game.behaviours;
using yaga.code.game.map_generation;
using yaga.code.game.utils;

/// <summary>
/// Scripts that run over frames in the started game: coroutines, tweens and trigger messages.
/// </summary>
public class FramesTests : HostedGame
{
    /// <summary>
    /// Once the player's UI is asked for, the HUD's coin counter fades in and counts up to the coins
    /// the player got, then fades out after its display time (coroutines); the save slot cards
    /// grow in with their tween; the player put inside another room's bounds reaches that room
    /// through its trigger.
    /// </summary>
    [Fact]
    public void CoroutinesTweensAndTriggersBringTheGamesScriptsToTheirEnd()
    {
        var counter = Object.FindObjectOfType<CoinCountDisplayManager>();
        Globals.Instance.Events.PostPersistentEvent(YagaEvents.ShowIvanUI, new UIRequestedEventArgs { PlayerController = Player.GetComponent<PlayerController>() });
        Globals.Instance.GameActions.ChangeGold(Player, 25);
        EngineLoop.Frames(60);
        Assert.Equal("25", counter.NrCoinsText.text);
        Assert.Equal(1f, counter.CoinDisplayCanvasGroup.alpha, 3);
        EngineLoop.Frames(150);
        Assert.Equal(0f, counter.CoinDisplayCanvasGroup.alpha, 3);

        GameObject.Find("MainMenu(Clone)/Canvas/Content/Root/SaveSlots").GetComponent<Button>().onClick.Invoke();
        EngineLoop.Frames(1);
        Transform card = GameObject.Find("SaveSlotsMenu(Clone)/Canvas/Cards/SaveSlotCard(Clone)").transform;
        Assert.True(card.localScale.x < 0.5f);
        EngineLoop.Frames(60);
        Assert.Equal(Vector3.one, card.localScale);

        var rooms = new List<YagaRoom>();
        YagaRoom farthest = Object.FindObjectsOfType<YagaRoom>().OrderBy(r => Vector2.Distance(r.transform.position, Player.transform.position)).Last();
        Player.transform.position = farthest.transform.position;
        EngineLoop.Frames(2);
        Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.PlayerEnteredRoom, "frames_tests", e => rooms.Add(((YagaRoomArgs)e).Room));
        Assert.Same(farthest, rooms.Last());
    }
}

using System.Linq;
using UnityEngine;
using Xunit;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineCoreTests
{
    [Fact]
    public void LockRotationKeepsItsObjectUprightUnderARotatingParent()
    {
        var parent = new GameObject("parent");
        var child = new GameObject("child");
        child.transform.SetParent(parent.transform);
        child.AddComponent<LockRotation>();
        for (int i = 0; i < 10; i++)
        {
            parent.transform.rotation = Quaternion.Euler(0, 0, 30 * (i + 1));
            EngineLoop.Frames(1);
            Assert.True(Quaternion.Angle(child.transform.rotation, Quaternion.identity) < 0.01f);
        }
        Object.DestroyImmediate(parent);
    }

    [Fact]
    public void YagaMathMeasuresDirectionsAndSegments()
    {
        Assert.Equal(90f, YagaMath.GetAngleInDegrees(Vector2.zero, new Vector2(0, 1)), 3);
        Assert.Equal(new Vector2(0, -1), YagaMath.PointToLineSegment(new Vector2(1, 1), Vector2.zero, new Vector2(2, 0)));
        Assert.Equal(new Vector2(2, -1), YagaMath.PointToLineSegment(new Vector2(-2, 1), Vector2.zero, new Vector2(2, 0)));
        Assert.Equal(1f, YagaMath.IsometricDistanceHack(Vector2.zero, new Vector2(0, 0.7f)), 4);
    }
}

/// <summary>
/// The engine core in the started game: self-events, the event bus and the object pool.
/// </summary>
public class EngineCoreInGameTests : HostedGame
{
    /// <summary>
    /// A highlight request reaches each target's CombatTargetHighlight, which shows the indicator
    /// that Globals pooled and gives it back once the highlight is over, so the next target gets
    /// the same one. An item that the player picks up (its sensor's trigger, in the physics step)
    /// is taken once by the game state, which stores it in the same frame, and once by the trade
    /// animations, which drop their oldest gift, though these poll only a frame later.
    /// </summary>
    [Fact]
    public void SelfEventsBusEventsAndPooledObjectsReachTheGamesScripts()
    {
        YagaGame.Director.StartGameplay(false);
        Entity first = Target("first"), second = Target("second");

        first.PostSelfEvent(YagaEvents.CombatTargetHighlighted);
        GameObject indicator = first.transform.GetChild(0).gameObject;
        Assert.True(indicator.activeInHierarchy);
        EngineLoop.Frames(30);
        Assert.False(indicator.activeSelf);
        second.PostSelfEvent(YagaEvents.CombatTargetHighlighted);
        Assert.Same(indicator, second.transform.GetChild(0).gameObject);

        var trades = Globals.Instance.TradeAnimationsStackController;
        var inventory = YagaGame.CurrentGame.Player.Inventory;
        int ores = inventory.GetItemCount("ore_iron");
        Globals.Instance.GameActions.SpawnItem("ore_iron", Player.transform.position + new Vector3(3, 0, 0));
        trades.GiftItem("magic_bread", Vector2.zero);
        trades.GiftItem("magic_bread", Vector2.zero);
        EngineLoop.Frames(60);
        trades.enabled = false;
        Player.transform.position = Object.FindObjectsOfType<WorldItem>().First(item => item.ItemID == "ore_iron").transform.position;
        EngineLoop.Frames(1);
        Assert.Equal(ores + 1, inventory.GetItemCount("ore_iron"));
        Assert.Equal(2, trades.ItemsInStack());
        trades.enabled = true;
        EngineLoop.Frames(3);
        Assert.Equal(ores + 1, inventory.GetItemCount("ore_iron"));
        Assert.Equal(1, trades.ItemsInStack());
    }

    static Entity Target(string name)
    {
        var target = new GameObject(name).AddComponent<Entity>();
        target.gameObject.AddComponent<CombatTargetHighlight>();
        return target;
    }
}

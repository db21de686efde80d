using NodeCanvas.Framework;
using UnityEngine;
using Xunit;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using Object = UnityEngine.Object;

/// <summary>
/// The enemy's behaviour tree (data/ai/vodyanoy) on the enemy prefab, beside the player of the
/// game started as the host starts it.
/// </summary>
public class EnemyAITests : HostedGame
{
    public EnemyAITests() => Play();

    [Fact]
    public void TheEnemyLooksForThePlayerGoesToItAttacksWaitsAndStopsOnceThePlayerIsOutOfSight()
    {
        Entity player = Player;
        GameObject enemy = Object.Instantiate(Resources.Load<GameObject>("combat/vodyanoy"), player.transform.position + new Vector3(1.2f, 0, 0), Quaternion.identity);
        var blackboard = enemy.GetComponent<Blackboard>();
        var moves = enemy.GetComponent<CombatMoves>();
        float health = Health(player);

        // Look for a target finds the player; go to it steers the pathfinder there for half a second.
        EngineLoop.Frames(1);
        Assert.Equal(player.gameObject, blackboard.GetValue<GameObject>("target"));
        Assert.Equal((Vector2)player.transform.position, enemy.GetComponent<PathfinderBehaviour>().PathfindingTarget);
        EngineLoop.Frames(25);
        Assert.Null(moves.CurrentCombatMoveName);

        // Then the combat action runs the enemy's move until it ends; its blow lands on the player.
        for (int i = 0; i < 15 && moves.CurrentCombatMoveName == null; i++) EngineLoop.Frames(1);
        Assert.Equal("VodyanoyMelee", moves.CurrentCombatMoveName);
        for (int i = 0; i < 60 && moves.CurrentCombatMoveName != null; i++) EngineLoop.Frames(1);
        Assert.Null(moves.CurrentCombatMoveName);
        Assert.True(Health(player) < health);

        // The wait holds the next round for a second; then the tree starts again from the look.
        EngineLoop.Frames(60);
        Assert.Null(moves.CurrentCombatMoveName);
        for (int i = 0; i < 120 && moves.CurrentCombatMoveName == null; i++) EngineLoop.Frames(1);
        Assert.Equal("VodyanoyMelee", moves.CurrentCombatMoveName);

        // Out of its sight, the look fails each time and nothing after it runs.
        player.transform.position += new Vector3(-20, 0, 0);
        for (int i = 0; i < 200 && blackboard.GetValue<GameObject>("target") != null; i++) EngineLoop.Frames(1);
        health = Health(player);
        EngineLoop.Frames(150);
        Assert.Null(blackboard.GetValue<GameObject>("target"));
        Assert.Null(moves.CurrentCombatMoveName);
        Assert.Equal(health, Health(player));
    }

    [Fact]
    public void TheEnemyDoesNotSeeThePlayerThroughTheLevelsWalls()
    {
        Vector3 at = Player.transform.position;
        Object.Instantiate(Resources.Load<GameObject>("bundles/forest/border_1"), at + new Vector3(1.5f, 0, 0), Quaternion.identity);
        GameObject enemy = Object.Instantiate(Resources.Load<GameObject>("combat/vodyanoy"), at + new Vector3(3f, 0, 0), Quaternion.identity);
        EngineLoop.Frames(30);
        Assert.Null(enemy.GetComponent<Blackboard>().GetValue<GameObject>("target"));
        Assert.Null(enemy.GetComponent<CombatMoves>().CurrentCombatMoveName);
    }
}

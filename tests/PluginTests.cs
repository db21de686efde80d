using System;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.BehaviourTrees;
using UnityEngine;
using Xunit;
using yaga.code.engine;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using Object = UnityEngine.Object;

/// <summary>
/// The plug-ins as the started game calls them: A* Pathfinding, FMOD, I2 Localization.
/// </summary>
public class PluginTests : HostedGame
{
    /// <summary>
    /// An enemy, its tree held still, sent to a point beyond a wall walks there around the wall on
    /// the level's grid; its sound starts with its animation, is cut when the next one starts and
    /// stops when its sounds are switched off; a term reads in the current language.
    /// </summary>
    [Fact]
    public void PathsSoundsAndTermsComeThroughTheirPlugins()
    {
        YagaGame.Director.StartGameplay(false);
        var wall = new GameObject("wall") { layer = LayerMask.NameToLayer("EnvironmentBox") }.AddComponent<BoxCollider2D>();
        wall.transform.position = new Vector3(0, 4, 0);
        wall.size = new Vector2(1, 6);
        YagaEventsHelper.UpdatePathfindingGrid(wall.bounds);
        var enemy = Object.Instantiate(Resources.Load<GameObject>("combat/vodyanoy"), new Vector3(-3, 3, 0), Quaternion.identity).GetComponent<Entity>();
        enemy.GetComponent<BehaviourTreeOwner>().enabled = false;
        enemy.GetComponent<PathfinderBehaviour>().PathfindingTarget = new Vector2(3, 3);
        float lowest = enemy.transform.position.y;
        for (int i = 0; i < 600 && Vector2.Distance(enemy.transform.position, new Vector2(3, 3)) > 0.3f; i++)
        {
            EngineLoop.Frames(1);
            lowest = Mathf.Min(lowest, enemy.transform.position.y);
        }
        Assert.True(Vector2.Distance(enemy.transform.position, new Vector2(3, 3)) <= 0.3f);
        Assert.True(lowest < wall.bounds.min.y);

        var log = new List<string>();
        Action<string> output = Debug.Output;
        Debug.Output = log.Add;
        enemy.ChangeAnimation("melee_attack");
        EngineLoop.Frames(1);
        enemy.ChangeAnimation("death");
        EngineLoop.Frames(1);
        enemy.GetComponent<CharacterSounds>().enabled = false;
        Debug.Output = output;
        Assert.Equal(new[]
        {
            "fmod: start event:/characters/vodyanoy/vodyanoy_melee_attack",
            "fmod: stop event:/characters/vodyanoy/vodyanoy_melee_attack",
            "fmod: start event:/characters/vodyanoy/vodyanoy_death",
            "fmod: stop event:/characters/vodyanoy/vodyanoy_death",
        }, log.Where(line => line.StartsWith("fmod:")));

        Assert.Equal("Resume Game", LocalizedStrings.GetString("MainMenu.ResumeGame"));
    }
}

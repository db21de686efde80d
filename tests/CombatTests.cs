using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using yaga.code.engine;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;
using YagaScreenManagement;
using Object = UnityEngine.Object;

/// <summary>
/// The game started as the host starts it (the first scene, its level, gameplay), once for the
/// combat tests; each test brings in its own arena.
/// </summary>
public sealed class CombatGame : IDisposable
{
    readonly string saveDir = Path.Combine(Path.GetTempPath(), "combat-tests-" + Guid.NewGuid());

    /// <summary>
    /// The first scene loads the level and shows the main menu over it; play goes to gameplay.
    /// </summary>
    public CombatGame()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", saveDir);
        SceneManager.LoadScene("boot");
        EngineLoop.Frames(360);
        YagaGame.Director.StartGameplay(false);
    }

    public Entity Player => Globals.Instance?.CurentGameState?.GetPlayer()?.GetComponent<Entity>();

    public void Dispose()
    {
        while (ScreenManagementGlobals.ScreenStack.Count > 0)
        {
            ScreenManagementGlobals.ScreenStack.Remove(ScreenManagementGlobals.ScreenStack.CurrentShownScreen());
        }
        foreach (GameObject root in SceneRegistry.RootObjects()) Object.DestroyImmediate(root);
        YagaTime.SetMasterGameTimeScale(1f);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
    }
}

public class CombatTests : IClassFixture<CombatGame>
{
    readonly CombatGame game;

    public CombatTests(CombatGame game) => this.game = game;

    static GameObject LoadArena()
    {
        SceneManager.LoadScene("combat_arena", LoadSceneMode.Additive);
        return GameObject.Find("arena");
    }

    /// <summary>
    /// Walks the player into the arena from its west side, until its encounter has brought in its
    /// enemy.
    /// </summary>
    Entity WalkIn(GameObject arena)
    {
        game.Player.transform.position = arena.transform.position + new Vector3(-6, 0, 0);
        Rewired.ReInput.SetAxis("Move Horizontally", 1f);
        Entity enemy = null;
        for (int i = 0; i < 300 && (enemy == null || game.Player.transform.position.x < arena.transform.position.x - 1); i++)
        {
            EngineLoop.Frames(1);
            enemy = arena.GetComponentsInChildren<Entity>().FirstOrDefault(e => e.HasTag("enemy"));
            // The enemy holds still, so the player's numbers are the player's own.
            enemy?.GetComponent<CharacterState>().DisableAIComponents();
        }
        Rewired.ReInput.SetAxis("Move Horizontally", 0f);
        EngineLoop.Frames(1);
        return enemy;
    }

    /// <summary>
    /// A melee press while stepping toward the enemy, so the swing faces it.
    /// </summary>
    static void Attack()
    {
        Rewired.ReInput.SetAxis("Move Horizontally", 1f);
        EngineLoop.Frames(2);
        Rewired.ReInput.Press("Melee");
        EngineLoop.Frames(2);
        Rewired.ReInput.Release("Melee");
        Rewired.ReInput.SetAxis("Move Horizontally", 0f);
    }

    static float Health(Entity entity)
    {
        var stats = entity.GetComponent<CharacterStats>();
        return stats.CurrentStamina + stats.CurrentWillpower;
    }

    [Fact]
    public void PressingAttackRunsTheHammerMoveThatSpendsStaminaDealsTheAttackersDamageAndWaitsOutItsCooldown()
    {
        GameObject arena = LoadArena();
        Entity enemy = WalkIn(arena);
        var moves = game.Player.GetComponent<CombatMoves>();
        var stats = game.Player.GetComponent<CharacterStats>();
        float stamina = stats.CurrentStamina;
        float enemyHealth = Health(enemy);

        Attack();
        Assert.Equal("IvanMeleeInstant1", moves.CurrentCombatMoveName);
        Assert.Equal(stamina - 10, stats.CurrentStamina);
        EngineLoop.Frames(40);
        Assert.Null(moves.CurrentCombatMoveName);
        Assert.Equal(enemyHealth - stats[Stat.Damage], Health(enemy));

        // The move's one second of cooldown outlasts its animation: a press now is refused.
        Attack();
        Assert.Null(moves.CurrentCombatMoveName);
        Assert.Equal(stamina - 10, stats.CurrentStamina);
        EngineLoop.Frames(20);
        Attack();
        Assert.Equal("IvanMeleeInstant1", moves.CurrentCombatMoveName);

        EngineLoop.Frames(40);
        Object.DestroyImmediate(arena);
    }

    [Fact]
    public void AnEncounterRaisesItsBlockersWhenThePlayerEntersAndLowersThemOnceItsEnemyIsDeadAndHasDroppedItsLoot()
    {
        GameObject arena = LoadArena();
        var walls = arena.transform.Find("blockers").GetComponentsInChildren<BoxCollider2D>();
        Assert.All(walls, w => Assert.False(w.enabled));

        Entity enemy = WalkIn(arena);
        Assert.NotNull(enemy);
        Assert.All(walls, w => Assert.True(w.enabled));

        for (int i = 0; i < 10 && !enemy.IsDead; i++)
        {
            Attack();
            EngineLoop.Frames(64);
        }
        Assert.True(enemy.IsDead);
        Assert.Equal("death", enemy.GetComponent<AnimationPlayback>().CurrentSkeleton.AnimationName);

        EngineLoop.Frames(120);
        var loot = Object.FindObjectsOfType<WorldItem>().Where(item => item.ItemID == "item_coin_pickup").ToList();
        Assert.Equal(2, loot.Count);
        Assert.All(walls, w => Assert.False(w.enabled));

        loot.ForEach(item => Object.DestroyImmediate(item.gameObject));
        Object.DestroyImmediate(arena);
    }

    [Fact]
    public void AHitIsMultipliedWhenCriticalLessenedByResistanceAndStoppedByAShieldFacingIt()
    {
        var prefab = Resources.Load<GameObject>("combat/vodyanoy");
        Entity attacker = Object.Instantiate(prefab, new Vector3(300, 300, 0), Quaternion.identity).GetComponent<Entity>();
        Entity defender = Object.Instantiate(prefab, new Vector3(301, 300, 0), Quaternion.identity).GetComponent<Entity>();
        var stats = defender.GetComponent<CharacterStats>();
        stats.AddStatMod("test_armour", Stat.Resistance, 1f, 5f);
        EngineLoop.Frames(2);
        float resistance = stats[Stat.Resistance];

        // 10 doubled by the critical hit, less the resistance that the armour piercing leaves.
        float health = Health(defender);
        CombatRules.ResolveAttackDamage(attacker, defender, new AttackValues { ComputedDamage = 10, CriticalChance = 100, CriticalDamageMultiplier = 2, ArmorPiercing = 5 }, Vector2.right, default, false, true);
        Assert.Equal(health - (20 - (resistance - 5)), Health(defender));

        health = Health(defender);
        CombatRules.ResolveAttackDamage(attacker, defender, new AttackValues { ComputedDamage = 10, ArmorPiercing = 2 }, Vector2.right, default, false, true);
        Assert.Equal(health - (10 - (resistance - 2)), Health(defender));

        // Resistance above the damage still lets 1 through.
        health = Health(defender);
        CombatRules.ResolveAttackDamage(attacker, defender, new AttackValues { ComputedDamage = 3 }, Vector2.right, default, false, true);
        Assert.Equal(health - 1, Health(defender));

        // A circle struck from the attacker's place: the shield turned toward it takes nothing,
        // turned away it lets the blow through.
        defender.AddTag("shield");
        foreach (var facing in new[] { Vector2.left, Vector2.right })
        {
            defender.transform.position = new Vector3(301, 300, 0);
            defender.GetComponent<yaga.code.game.components.MovementData>().Facing = facing;
            health = Health(defender);
            Damager damager = Globals.Content.CombatMoves.GetById("VodyanoyMelee").GetComponent<Damager>();
            var hit = Globals.Content.Damagers.GetById(damager.DamagerName).Spawn(attacker.transform.position).GetComponent<DamagerAttackScript>();
            hit.SetProperties(damager.DamagerData, new AttackValues { ComputedDamage = 10 });
            hit.Configure(attacker, new CombatMoveData { MeleeAttack = true }, Vector2.right, LayerMask.GetMask(Strings.LayerMasks.Enemy));
            EngineLoop.Frames(10);
            Assert.Equal(facing == Vector2.left ? health : health - (10 - resistance), Health(defender));
        }

        Object.DestroyImmediate(attacker.gameObject);
        Object.DestroyImmediate(defender.gameObject);
    }
}

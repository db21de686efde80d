using System;
using UnityEngine;
using Xunit;
using yaga.code.engine;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.buffs;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.scriptableobjects;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;

/// <summary>
/// Buffs on the player and on enemies in the level that the start loads, once gameplay runs.
/// </summary>
public class BuffTests : HostedGame
{
    readonly Entity ivan;
    readonly CharacterStats ivanStats;

    public BuffTests()
    {
        ivan = Player;
        ivanStats = ivan.GetComponent<CharacterStats>();
    }

    /// <summary>
    /// Added by name as items and the AddBuff sequencer command add them: the strength buff
    /// (Damage x1.5 + 2, 5 s) and the regeneration (30 willpower over 3 s).
    /// </summary>
    [Fact]
    public void BuffChangesItsStatTicksWhileItLivesAndIsGoneWithTheStatBackWhenItEnds()
    {
        YagaGame.Director.StartGameplay(false);
        float damage = ivanStats[Stat.Damage];
        ivanStats.CurrentWillpower = 20;
        Globals.Instance.GameActions.AddBuff(ivan, "buff_strength");
        Globals.Instance.GameActions.AddBuff(ivan, "buff_regeneration");
        EngineLoop.Frames(61);

        Assert.Equal(damage * 1.5f + 2, ivanStats[Stat.Damage]);
        Assert.InRange(ivanStats.CurrentWillpower, 29f, 31f);

        EngineLoop.Frames(150);
        Assert.InRange(ivanStats.CurrentWillpower, 49f, 51f);
        Assert.False(ivan.GetComponent<BuffHolder>().HasBuff("buff_regeneration"));
        Assert.True(ivan.GetComponent<BuffHolder>().HasBuff("buff_strength"));

        EngineLoop.Frames(120);
        Assert.False(ivan.GetComponent<BuffHolder>().HasBuff("buff_strength"));
        Assert.Equal(damage, ivanStats[Stat.Damage]);

        // A modifier given while the player is unlucky goes when its buff is removed.
        var unlucky = BuffPrefab("buff_unlucky", "yaga.code.game.buffs.StatModifiedWhenUnlucky");
        var effect = unlucky.GetComponent("StatModifiedWhenUnlucky");
        effect.GetType().GetField("TargetBadLuckRatio").SetValue(effect, 0f);
        effect.GetType().GetField("AppliesTo").SetValue(effect, Stat.Damage);
        effect.GetType().GetField("Bonus").SetValue(effect, 3f);
        ivan.GetComponent<BuffHolder>().AddBuff(unlucky.GetComponent<Buff>());
        EngineLoop.Frames(3);
        Assert.Equal(damage + 3, ivanStats[Stat.Damage]);
        ivan.GetComponent<BuffHolder>().RemoveBuff("buff_unlucky");
        EngineLoop.Frames(3);
        Assert.Equal(damage, ivanStats[Stat.Damage]);
    }

    [Fact]
    public void HealOnHitHealsThePlayerWhenHeHitsAnEnemyOnly()
    {
        YagaGame.Director.StartGameplay(false);
        var enemy = SpawnEnemy(new Vector3(2, 0, 0));
        Globals.Instance.GameActions.AddBuff(ivan, "buff_heal_on_hit");
        EngineLoop.Frames(2);
        ivanStats.CurrentWillpower = 20;

        CombatRules.DealPureDamage(ivan, enemy, 1f);
        Assert.Equal(25f, ivanStats.CurrentWillpower);

        enemy.RemoveTag("enemy");
        CombatRules.DealPureDamage(ivan, enemy, 1f);
        Assert.Equal(25f, ivanStats.CurrentWillpower);
    }

    [Fact]
    public void StunHoldsTheEnemyUntilTheBuffEnds()
    {
        YagaGame.Director.StartGameplay(false);
        var enemy = SpawnEnemy(new Vector3(2, 0, 0));
        var state = enemy.GetComponent<CharacterState>();
        Globals.Instance.GameActions.AddBuff(enemy, "buff_stun");
        EngineLoop.Frames(2);

        Assert.True(state.HasActiveState(LifecycleState.Stunned));
        EngineLoop.Frames(100);
        Assert.True(state.HasActiveState(LifecycleState.Stunned));
        EngineLoop.Frames(30);
        Assert.False(state.HasActiveState(LifecycleState.Stunned));
        Assert.False(enemy.GetComponent<BuffHolder>().HasBuff("buff_stun"));
    }

    /// <summary>
    /// The charm gives its buff (Damage x1.25) at the gameplay start to the enemies already there,
    /// and then to each enemy that spawns.
    /// </summary>
    [Fact]
    public void WorldCharmQueuedOnTheMapTransitionIsAppliedAtTheNextGameplayStart()
    {
        var present = SpawnEnemy(new Vector3(2, 0, 0));
        float damage = present.GetComponent<CharacterStats>()[Stat.Damage];
        YagaGame.CurrentGame.MapTransition.CharmsQueue.Add(Resources.Load<WorldCharmDefinition>("charms/charm_world_enemies_strength"));
        EngineLoop.Frames(5);
        Assert.False(present.GetComponent<BuffHolder>().HasBuff("buff_charm_enemies_strength"));

        YagaGame.Director.StartGameplay(false);
        EngineLoop.Frames(3);
        var spawned = SpawnEnemy(new Vector3(-2, 0, 0));
        EngineLoop.Frames(3);

        foreach (var enemy in new[] { present, spawned })
        {
            Assert.True(enemy.GetComponent<BuffHolder>().HasBuff("buff_charm_enemies_strength"));
            Assert.Equal(damage * 1.25f, enemy.GetComponent<CharacterStats>()[Stat.Damage]);
        }
        Assert.False(ivan.GetComponent<BuffHolder>().HasBuff("buff_charm_enemies_strength"));
    }

    /// <summary>
    /// A boss is immune to the friendly buff: the buff removes itself, by the buff's id, and the
    /// boss stays an enemy.
    /// </summary>
    [Fact]
    public void FriendlyBuffOnABossRemovesItself()
    {
        YagaGame.Director.StartGameplay(false);
        var boss = SpawnEnemy(new Vector3(2, 0, 0));
        boss.AddTag("boss");
        int layer = boss.gameObject.layer;
        var prefab = BuffPrefab("buff_friendly", "yaga.code.game.buffs.passives.FriendlyBuff");

        boss.GetComponent<BuffHolder>().AddBuff(prefab.GetComponent<Buff>());
        EngineLoop.Frames(3);

        Assert.False(boss.GetComponent<BuffHolder>().HasBuff("buff_friendly"));
        Assert.Equal(layer, boss.gameObject.layer);
    }

    /// <summary>
    /// A blow whose on-hit effects poison, burn, bleed, shock and frighten for certain puts each
    /// status effect's buff on the target.
    /// </summary>
    [Fact]
    public void ABlowsCertainStatusEffectsPutTheirBuffsOnTheTarget()
    {
        var enemy = SpawnEnemy(ivan.transform.position + Vector3.right);
        EngineLoop.Frames(2);
        var values = new AttackValues { ComputedDamage = 1 };
        OnHitEffects effects = Resources.Load<yaga.code.game.scriptableobjects.crafting.EnhancementDefinition>("enhancements/enhancement_hammer_bouncer").OnHitEffects;
        effects.ChanceToPosion = effects.ChanceToSetOnFire = effects.ChanceToBleed = effects.ChanceToLightning = effects.ChanceToApplyFear = 100;
        values.OnHitEffects.Add(effects);
        Damager damager = Globals.Content.CombatMoves.GetById("IvanMeleeInstant1").GetComponent<Damager>();
        var hit = Globals.Content.Damagers.GetById(damager.DamagerName).Spawn(ivan.transform.position).GetComponent<DamagerAttackScript>();
        hit.SetProperties(damager.DamagerData, values);
        hit.Configure(ivan, new CombatMoveData { MeleeAttack = true }, Vector2.right, LayerMask.GetMask(Strings.LayerMasks.Enemy));
        EngineLoop.Frames(10);

        foreach (string buff in new[] { "buff_poison_damage_over_time", "buff_fire_damage_over_time", "buff_bleeding_damage_over_time", "buff_lightning_damage_over_time", "buff_feared" })
            Assert.True(enemy.GetComponent<BuffHolder>().HasBuff(buff), buff);
    }

    /// <summary>
    /// A weapon gives the buffs of its ore's enhancement while it is equipped (the bronze hammer:
    /// Damage + 2, AttackSpeed x1.2), and the hammer equipped in its place takes them away; the
    /// corn worn gives its own buff.
    /// </summary>
    [Fact]
    public void EquippedHammerGivesItsOresBuffsUntilAnotherReplacesItAndTheWornTalismanGivesItsOwn()
    {
        YagaGame.Director.StartGameplay(false);
        var inventory = YagaGame.CurrentGame.Player.Inventory;
        var holder = ivan.GetComponent<BuffHolder>();
        float damage = ivanStats[Stat.Damage], attackSpeed = ivanStats[Stat.AttackSpeed];
        inventory.AddItem("talisman_enchanted_corn");
        inventory.EquipTalisman("talisman_enchanted_corn", ivan);
        inventory.AddWeapon(ivan, new WeaponData("hammer", "ore_bronze"), true);
        EngineLoop.Frames(3);

        Assert.Equal(damage + 2, ivanStats[Stat.Damage]);
        Assert.Equal(attackSpeed * 1.2f, ivanStats[Stat.AttackSpeed], 3);
        Assert.True(holder.HasBuff("buff_enchanted_corn"));

        inventory.EquipWeapon(ivan, inventory.GetHammer("hammer"));
        EngineLoop.Frames(3);
        Assert.Equal("ore_none", inventory.EquippedHammer.Data.OreId);
        Assert.Equal(damage, ivanStats[Stat.Damage]);
        Assert.False(holder.HasBuff("buff_ore_bronze"));
    }

    static Entity SpawnEnemy(Vector3 position)
    {
        return Resources.Load<GameObject>("combat/vodyanoy").Spawn(position).GetComponent<Entity>();
    }

    /// <summary>
    /// A buff prefab with one effect, as a buff asset is: its object name is its id.
    /// </summary>
    static GameObject BuffPrefab(string id, string effectType)
    {
        var prefab = new GameObject(id);
        prefab.AddComponent<Buff>().Id = id;
        prefab.AddComponent(Type.GetType(effectType + ", Game"));
        return prefab;
    }
}

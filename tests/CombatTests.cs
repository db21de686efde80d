using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using yaga.code.engine;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;
using Object = UnityEngine.Object;

/// <summary>
/// Combat in the game started as the host starts it (the first scene, its level, gameplay); each
/// test brings in its own arena.
/// </summary>
public class CombatTests : HostedGame
{
    public CombatTests() => Play();

    static GameObject LoadArena()
    {
        SceneManager.LoadScene("combat_arena", LoadSceneMode.Additive);
        return GameObject.Find("arena");
    }

    /// <summary>
    /// Walks the player into the arena from its west side, until its encounter has brought in its
    /// enemy.
    /// </summary>
    static Entity WalkIn(GameObject arena)
    {
        Player.transform.position = arena.transform.position + new Vector3(-6, 0, 0);
        Rewired.ReInput.SetAxis("Move Horizontally", 1f);
        Entity enemy = null;
        for (int i = 0; i < 300 && (enemy == null || Player.transform.position.x < arena.transform.position.x - 1); i++)
        {
            Input.mousePosition = Globals.Instance.InGameCamera.WorldToScreenPoint(Player.transform.position + Vector3.right);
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

    [Fact]
    public void PressingAttackRunsTheHammerMoveThatSpendsStaminaDealsTheAttackersDamageAndWaitsOutItsCooldown()
    {
        GameObject arena = LoadArena();
        Entity enemy = WalkIn(arena);
        var moves = Player.GetComponent<CombatMoves>();
        var stats = Player.GetComponent<CharacterStats>();
        float stamina = stats.CurrentStamina;
        float enemyHealth = Health(enemy);

        Attack();
        Assert.Equal("IvanMeleeInstant1", moves.CurrentCombatMoveName);
        Assert.Equal(stamina - 10, stats.CurrentStamina);
        EngineLoop.Frames(40);
        Assert.Null(moves.CurrentCombatMoveName);
        Assert.Equal(enemyHealth - stats[Stat.Damage], Health(enemy));

        // The move's one second of cooldown outlasts its animation: a press now is refused and
        // spends nothing (the stamina has begun to come back after its rest).
        stamina = stats.CurrentStamina;
        Attack();
        Assert.Null(moves.CurrentCombatMoveName);
        Assert.True(stats.CurrentStamina >= stamina);
        EngineLoop.Frames(20);
        Attack();
        Assert.Equal("IvanMeleeInstant1", moves.CurrentCombatMoveName);

        // A copper hammer's blow spends 0.8 of the stamina.
        YagaGame.CurrentGame.Player.Inventory.AddWeapon(Player, new WeaponData("hammer", "ore_copper"), true);
        Assert.True(EngineLoop.FramesUntil(() => stats.CurrentStamina == stats[Stat.MaxStamina], 900));
        Attack();
        Assert.Equal(stats[Stat.MaxStamina] - 8, stats.CurrentStamina, 3);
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

        // The loot lies in the arena; the level's start has a coin of its own.
        EngineLoop.Frames(120);
        Assert.Equal(2, Object.FindObjectsOfType<WorldItem>().Count(item => item.ItemID == "item_coin_pickup" && Vector2.Distance(item.transform.position, arena.transform.position) < 5));
        Assert.All(walls, w => Assert.False(w.enabled));
    }

    /// <summary>
    /// The vodyanoy's blow poisons the player; carried out of its reach, the player takes the
    /// poison's ticks until it runs out.
    /// </summary>
    [Fact]
    public void TheVodyanoysBlowPoisonsThePlayerUntilThePoisonRunsOut()
    {
        bool Poisoned() => Player.GetComponent<yaga.code.game.buffs.BuffHolder>().HasBuff("buff_poison_damage_over_time");
        Object.Instantiate(Resources.Load<GameObject>("combat/vodyanoy"), Player.transform.position + Vector3.right, Quaternion.identity);
        Assert.True(EngineLoop.FramesUntil(Poisoned, 600));

        Player.transform.position += new Vector3(0, 60, 0);
        int ticks = 0;
        yaga.code.engine.systems.YagaBusSystem.FrameEventCallback count = e =>
        {
            var hit = (HitResultsEventArgs)e;
            if (hit.Defender == Player && hit.Attacker == null) ticks++;
        };
        for (int i = 0; i < 240; i++)
        {
            EngineLoop.Frames(1);
            Globals.Instance.Events.ProcessPersistentEvents((uint)GlobalEvent.Entity_Damaged, "poison_test", count);
        }
        Assert.InRange(ticks, 2, 3);
        Assert.False(Poisoned());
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
    }

    internal static void Tap(string action)
    {
        Rewired.ReInput.Press(action);
        EngineLoop.Frames(2);
        Rewired.ReInput.Release(action);
    }

    /// <summary>
    /// A press after a blow has ended strikes the first blow again; each press once the blow before
    /// has begun its recovery chains the next one.
    /// </summary>
    [Fact]
    public void MeleePressedDuringTheBlowsRecoveryChainsTheCombosThreeBlows()
    {
        var moves = Player.GetComponent<CombatMoves>();
        Tap("Melee");
        EngineLoop.Frames(70);
        Assert.Null(moves.CurrentCombatMoveName);
        foreach (string blow in new[] { "IvanMeleeInstant1", "IvanMeleeInstant2", "IvanMeleeInstant3" })
        {
            Tap("Melee");
            Assert.Equal(blow, moves.CurrentCombatMoveName);
            EngineLoop.Frames(30);
        }
    }

    /// <summary>
    /// The equipped magic bread: one is eaten and it brings 30 willpower back over 3 s.
    /// </summary>
    [Fact]
    public void ItemEatsTheEquippedMagicBreadWhichBringsWillpowerBack()
    {
        var inventory = YagaGame.CurrentGame.Player.Inventory;
        var stats = Player.GetComponent<CharacterStats>();
        int bread = inventory.GetItemCount("magic_bread");
        stats.CurrentWillpower = 20;

        Tap("Item");
        Assert.Equal("IvanItemBread", Player.GetComponent<CombatMoves>().CurrentCombatMoveName);
        Assert.Equal(bread - 1, inventory.GetItemCount("magic_bread"));
        EngineLoop.Frames(200);
        Assert.InRange(stats.CurrentWillpower, 49f, 51f);
    }

    static yaga.code.game.user_data.Inventory EquipMagicItem(string id)
    {
        var inventory = YagaGame.CurrentGame.Player.Inventory;
        inventory.AddItem(id, 5);
        inventory.EquipMagicItem(Player, id);
        return inventory;
    }

    /// <summary>
    /// The equipped blinding flash (one spent) stuns the vodyanoy near the player for 5 s, and not
    /// one out of its 10 units.
    /// </summary>
    [Fact]
    public void ItemUsesTheEquippedBlindingFlashWhichStunsTheEnemiesNear()
    {
        var inventory = EquipMagicItem("magic_blinding_flash");
        var prefab = Resources.Load<GameObject>("combat/vodyanoy");
        var near = Object.Instantiate(prefab, Player.transform.position + new Vector3(3, 0, 0), Quaternion.identity).GetComponent<CharacterState>();
        var far = Object.Instantiate(prefab, Player.transform.position + new Vector3(12, 0, 0), Quaternion.identity).GetComponent<CharacterState>();
        EngineLoop.Frames(2);

        Tap("Item");
        Assert.Equal("IvanItemBlindingFlash", Player.GetComponent<CombatMoves>().CurrentCombatMoveName);
        Assert.Equal(4, inventory.GetItemCount("magic_blinding_flash"));
        Assert.True(EngineLoop.FramesUntil(() => near.HasActiveState(LifecycleState.Stunned), 60));
        Assert.False(far.HasActiveState(LifecycleState.Stunned));
        EngineLoop.Frames(280);
        Assert.True(near.HasActiveState(LifecycleState.Stunned));
    }

    /// <summary>
    /// The equipped fresh water (one spent) brings back 0.3 of the player's most willpower.
    /// </summary>
    [Fact]
    public void ItemDrinksTheEquippedFreshWaterWhichBringsAShareOfTheMostWillpowerBack()
    {
        var inventory = EquipMagicItem("magic_fresh_water");
        var stats = Player.GetComponent<CharacterStats>();
        stats.CurrentWillpower = 20;

        Tap("Item");
        Assert.Equal("IvanMagicSpringWater", Player.GetComponent<CombatMoves>().CurrentCombatMoveName);
        Assert.Equal(4, inventory.GetItemCount("magic_fresh_water"));
        EngineLoop.Frames(60);
        Assert.Equal(20 + 0.3f * stats[Stat.MaxWillpower], stats.CurrentWillpower, 1);
    }

    /// <summary>
    /// The iron cartwheel, held toward the vodyanoy (the mouse at the player's right, its side) as it strikes, raises the
    /// shield and the deflection and takes the blow: the player loses only what raising (5) and
    /// holding it (5 a second) cost. The sickle then strikes the vodyanoy.
    /// </summary>
    [Fact]
    public void TheCartwheelHeldTowardTheVodyanoyStopsItsBlowAndTheSickleStrikesIt()
    {
        var inventory = YagaGame.CurrentGame.Player.Inventory;
        inventory.AddWeapon(Player, new WeaponData("tool_cartwheel", "ore_iron"), true);
        GameObject arena = LoadArena();
        Player.transform.position = arena.transform.position + new Vector3(-2, 0, 0);
        var stats = Player.GetComponent<CharacterStats>();
        float willpower = stats.CurrentWillpower, stamina = stats.CurrentStamina;

        Rewired.ReInput.Press("SecondaryAttack");
        Entity enemy = null;
        bool struck = false;
        int held = 0;
        for (; held < 300 && !(struck && enemy.GetComponent<CombatMoves>().CurrentCombatMoveName == null); held++)
        {
            Input.mousePosition = Globals.Instance.InGameCamera.WorldToScreenPoint(Player.transform.position + Vector3.right);
            EngineLoop.Frames(1);
            enemy = arena.GetComponentsInChildren<Entity>().FirstOrDefault(e => e.HasTag("enemy"));
            struck |= enemy?.GetComponent<CombatMoves>().CurrentCombatMoveName == "VodyanoyMelee";
        }
        Assert.True(struck);
        Assert.True(Player.HasTag("shield") && Player.HasTag("deflect"));
        Rewired.ReInput.Release("SecondaryAttack");
        Assert.Equal(willpower, stats.CurrentWillpower);
        Assert.Equal(stamina - 5 - 5 * held / 60f, stats.CurrentStamina, 0);

        EngineLoop.Frames(30);
        enemy.GetComponent<CharacterState>().DisableAIComponents();
        inventory.AddWeapon(Player, new WeaponData("tool_sickle", "ore_none"), true);
        float enemyHealth = Health(enemy);
        Tap("SecondaryAttack");
        Assert.Equal("IvanSickle", Player.GetComponent<CombatMoves>().CurrentCombatMoveName);
        EngineLoop.Frames(40);
        Assert.Equal(enemyHealth - stats[Stat.Damage], Health(enemy));
    }

    /// <summary>
    /// A vodyanoy that holds still at the player's right, the mouse at that side.
    /// </summary>
    static Entity VodyanoyAtTheRight(float distance)
    {
        var enemy = Object.Instantiate(Resources.Load<GameObject>("combat/vodyanoy"), Player.transform.position + new Vector3(distance, 0, 0), Quaternion.identity).GetComponent<Entity>();
        EngineLoop.Frames(1);
        enemy.GetComponent<CharacterState>().DisableAIComponents();
        Input.mousePosition = Globals.Instance.InGameCamera.WorldToScreenPoint(Player.transform.position + Vector3.right);
        return enemy;
    }

    /// <summary>
    /// With the bar full, a blow calls bad luck's strike: at its effect's Peak the plain hammer is
    /// kept at the price of kopeks and the worn corn, and an iron hammer is lost, its ore dropped
    /// where the player stands. The bar empties either way.
    /// </summary>
    [Fact]
    public void ABlowWithTheBarFullCallsTheStrikeWhichSparesThePlainHammerAndTakesAnIronOne()
    {
        var inventory = YagaGame.CurrentGame.Player.Inventory;
        var stats = Player.GetComponent<CharacterStats>();
        inventory.AddItem("talisman_enchanted_corn", 1);
        inventory.EquipTalisman("talisman_enchanted_corn", Player);
        Globals.Instance.GameActions.ChangeGold(Player, 40);
        VodyanoyAtTheRight(1.5f);

        stats.IncreaseBadLuck(stats[Stat.MaxBadLuck] * 2);
        Tap("Melee");
        Assert.True(EngineLoop.FramesUntil(() => Object.FindObjectOfType<VFXBadLuckLikho>() != null, 60));
        Assert.True(EngineLoop.FramesUntil(() => stats.CurrentBadLuck == 0, 120));
        Assert.Equal("hammer", inventory.EquippedHammer.Data.WeaponId);
        Assert.InRange(YagaGame.CurrentGame.Player.NrOfCoins, 13, 27);
        Assert.Equal(0, inventory.GetItemCount("talisman_enchanted_corn"));

        EngineLoop.Frames(60);
        inventory.AddWeapon(Player, new WeaponData("hammer", "ore_iron"), true);
        string iron = inventory.EquippedHammer.Data.UniqueId;
        stats.IncreaseBadLuck(stats[Stat.MaxBadLuck] * 2);
        Tap("Melee");
        Assert.True(EngineLoop.FramesUntil(() => stats.CurrentBadLuck == 0, 180));
        Assert.Null(inventory.GetWeapon(iron));
        Assert.Contains(Object.FindObjectsOfType<WorldItem>(), item => item.ItemID == "ore_iron");
    }

    /// <summary>
    /// The HUD's tip display shows the bad-luck hint as the bar passes half, and a tool's prompt, its
    /// key beside it, as the tool is equipped, even after a conversation has hidden a tip; each tip
    /// goes after its 3 s.
    /// </summary>
    [Fact]
    public void TheHudsTipDisplayShowsTheHintOfTheBarPastHalfAndTheToolsPromptAsItIsEquipped()
    {
        Transform tip = GameObject.Find("HUD/tip").transform;
        var stats = Player.GetComponent<CharacterStats>();
        stats.IncreaseBadLuck(stats[Stat.MaxBadLuck] * 0.6f);
        EngineLoop.Frames(30);
        Assert.Equal(Vector3.one, tip.localScale);
        Assert.Equal("Bad luck gathers: the bar is past half.", tip.Find("bad_luck_hint/text").GetComponent<TMPro.TMP_Text>().text);

        // A conversation hides the tip; the next one shows again.
        Globals.Instance.Events.PostPersistentEvent(YagaEvents.ShowDialogueUI);
        EngineLoop.Frames(30);
        Assert.Equal(Vector3.zero, tip.localScale);
        YagaGame.CurrentGame.Player.Inventory.AddWeapon(Player, new WeaponData("tool_sickle", "ore_none"), true);
        EngineLoop.Frames(30);
        Assert.Equal(Vector3.one, tip.localScale);
        Assert.False(tip.Find("bad_luck_hint").gameObject.activeSelf);
        Assert.Equal("to use the tool", tip.Find("prompt_hint/text").GetComponent<TMPro.TMP_Text>().text);
        Assert.Equal("keyboard_bbutton", tip.Find("prompt_hint/prompt/key").GetComponent<UnityEngine.UI.Image>().sprite.name);
        EngineLoop.Frames(200);
        Assert.Equal(Vector3.zero, tip.localScale);
    }

    /// <summary>
    /// The silver bearpaw held grabs the vodyanoy near and aims, time slowed (the silver's buff) while
    /// it aims; let go, it throws the vodyanoy along the aim, and time runs at its pace again.
    /// </summary>
    [Fact]
    public void TheBearpawHeldGrabsTheVodyanoyAndLetGoThrowsItWhereItAims()
    {
        YagaGame.CurrentGame.Player.Inventory.AddWeapon(Player, new WeaponData("tool_bearpaw", "ore_silver"), true);
        Entity enemy = VodyanoyAtTheRight(1.5f);
        Rewired.ReInput.Press("SecondaryAttack");
        EngineLoop.Frames(30);
        Assert.Equal("IvanSecondaryBearClaw", Player.GetComponent<CombatMoves>().CurrentCombatMoveName);
        Assert.Equal(0.3f, YagaTime.CurrentGameplayTimeScale);

        Rewired.ReInput.Release("SecondaryAttack");
        Assert.True(EngineLoop.FramesUntil(() => enemy.transform.position.x > Player.transform.position.x + 4, 60));
        Assert.True(enemy.GetComponent<CharacterState>().HasActiveState(LifecycleState.FocusedPushback));
        Assert.Equal(1f, YagaTime.CurrentGameplayTimeScale);
    }

    /// <summary>
    /// The copper chained fork is aimed while held and thrown when let go: it strikes the vodyanoy,
    /// pulls it (lighter than the player) to the player and stuns it.
    /// </summary>
    [Fact]
    public void TheChainedForkLetGoHooksTheVodyanoyAndPullsItInStunned()
    {
        YagaGame.CurrentGame.Player.Inventory.AddWeapon(Player, new WeaponData("tool_chained_fork", "ore_copper"), true);
        Entity enemy = VodyanoyAtTheRight(4);
        var moves = Player.GetComponent<CombatMoves>();
        float enemyHealth = Health(enemy);
        Rewired.ReInput.Press("SecondaryAttack");
        EngineLoop.Frames(20);
        Assert.Equal("Ivan Secondary Grappling Hook", moves.CurrentCombatMoveName);
        Assert.Equal(enemyHealth, Health(enemy));

        Rewired.ReInput.Release("SecondaryAttack");
        Assert.True(EngineLoop.FramesUntil(() => moves.CurrentCombatMoveName == null, 120));
        Assert.Equal(enemyHealth - Player.GetComponent<CharacterStats>()[Stat.Damage], Health(enemy));
        Assert.InRange(enemy.transform.position.x - Player.transform.position.x, 0.8f, 2f);
        Assert.True(enemy.GetComponent<CharacterState>().HasActiveState(LifecycleState.Stunned));
    }

    /// <summary>
    /// The throw turns the player toward its aim and holds that facing only while it lasts: once the
    /// hammer has flown, the player walks where the stick points, west here, not on along the throw.
    /// </summary>
    [Fact]
    public void OnceTheHammerIsThrownThePlayerWalksWhereTheStickPoints()
    {
        Input.mousePosition = Globals.Instance.InGameCamera.WorldToScreenPoint(Player.transform.position + Vector3.right);
        Tap("Ranged");
        EngineLoop.Frames(60);
        float x = Player.transform.position.x;
        Rewired.ReInput.SetAxis("Move Horizontally", -1f);
        EngineLoop.Frames(20);
        Rewired.ReInput.SetAxis("Move Horizontally", 0f);
        Assert.True(Player.transform.position.x < x - 0.5f);
    }

    /// <summary>
    /// The player's slots as drawn follow the equipment: the bread at the hip, a silver hammer forged
    /// with the bouncing head in hand with the head's effect under hammer_head; thrown, the hand is
    /// empty and the effect stops, and once the hammer is called back and caught both are back.
    /// </summary>
    [Fact]
    public void TheHammerInHandShowsItsSpriteAndItsHeadEffectExceptWhileItIsThrown()
    {
        var shown = Player.GetComponent<EquipmentUtility>().Shown;
        YagaGame.CurrentGame.Player.Inventory.AddWeapon(Player, new WeaponData("hammer", "ore_silver", new System.Collections.Generic.List<string> { "enhancement_hammer_bouncer" }), true);
        EngineLoop.Frames(2);
        var effect = Player.transform.Find("hammer_head/hammer_head_vfx/enhancement_head_vfx(Clone)").GetComponent<ParticleSystem>();
        Assert.Equal("magic_bread", shown["magic_item"].name);
        Assert.Equal("hammer_ore_silver", shown["ivan_hammer"].name);
        Assert.True(effect.isPlaying);

        Tap("Ranged");
        EngineLoop.Frames(20);
        Assert.Null(shown["ivan_hammer"]);
        Assert.False(effect.isPlaying);
        Tap("Ranged");
        Assert.True(EngineLoop.FramesUntil(() => shown["ivan_hammer"] != null, 120));
        Assert.True(effect.isPlaying);
    }
}

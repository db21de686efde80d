using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PixelCrushers.DialogueSystem;
using Rewired;
using UnityEngine;
using Xunit;
using yaga.code.engine;
using yaga.code.engine.ui.menus;
using yaga.code.game.behaviours;
using yaga.code.game.combat;
using yaga.code.game.map_generation;
using yaga.code.game.utils;
using Object = UnityEngine.Object;
using Text = UnityEngine.UI.Text;

/// <summary>
/// The level's start clearing (data/bundles/forest/quest_start) as the host plays it: the game
/// started from the first scene, then gameplay, with the player moved by the axes and buttons.
/// </summary>
public class WorldTests : HostedGame
{
    public WorldTests() => Play();

    static CharacterStats Stats => Player.GetComponent<CharacterStats>();

    /// <summary>
    /// Holds the axes toward the point until the player stands on it.
    /// </summary>
    internal static void WalkTo(float x, float y)
    {
        for (int i = 0; i < 600; i++)
        {
            Vector2 d = new Vector2(x, y) - (Vector2)Player.transform.position;
            if (d.magnitude < 0.3f) break;
            ReInput.SetAxis("Move Horizontally", Mathf.Abs(d.x) > 0.2f ? Mathf.Sign(d.x) : 0f);
            ReInput.SetAxis("Move Vertically", Mathf.Abs(d.y) > 0.2f ? Mathf.Sign(d.y) : 0f);
            EngineLoop.Frames(1);
        }
        ReInput.SetAxis("Move Horizontally", 0f);
        ReInput.SetAxis("Move Vertically", 0f);
        EngineLoop.Frames(10);
    }

    internal static void Press(string action, int frames = 20)
    {
        ReInput.Press(action);
        EngineLoop.Frames(3);
        ReInput.Release(action);
        EngineLoop.Frames(frames);
    }

    static string Subtitle() => DialogueManager.instance.dialogueUI.conversationUIElements.subtitlePanels[0].subtitleText.text;

    [Fact]
    public void TheAxesMoveThePlayerAndADodgeSpendsStaminaThatComesBackAfterAShortRest()
    {
        var moves = Player.GetComponent<CombatMoves>();
        float max = Stats.CurrentStamina;

        ReInput.SetAxis("Move Horizontally", 1f);
        EngineLoop.Frames(30);
        float x = Player.transform.position.x;
        Assert.True(x > 0.5f);

        // The dodge costs its stamina at once and carries the player faster than a run.
        Press("Dodge", 10);
        Assert.Equal("IvanDodge", moves.CurrentCombatMoveName);
        Assert.Equal(max - 15, Stats.CurrentStamina);
        float dodged = Player.transform.position.x - x;
        EngineLoop.Frames(13);
        Assert.True(dodged > Player.transform.position.x - x - dodged);
        ReInput.SetAxis("Move Horizontally", 0f);

        // Half a second of rest passes before the stamina refills, then it fills up.
        Assert.Equal(max - 15, Stats.CurrentStamina);
        EngineLoop.Frames(120);
        Assert.Equal(max, Stats.CurrentStamina);

        // Without the stamina for it, the dodge does not start and costs nothing.
        Stats.UseStamina(max - 10);
        Press("Dodge", 0);
        Assert.Null(moves.CurrentCombatMoveName);
        Assert.Equal(10, Stats.CurrentStamina);
    }

    [Fact]
    public void WalkingOntoTheCoinAndTheChestsLootPutsThemInThePurseTheHUDCountsAndTheInventory()
    {
        var player = YagaGame.CurrentGame.Player;
        var counter = GameObject.Find("HUD/coins/count").GetComponent<Text>();
        Assert.Equal(0, player.NrOfCoins);

        WalkTo(2f, 0f);
        EngineLoop.Frames(20);
        Assert.Equal(1, player.NrOfCoins);
        Assert.Equal("1", counter.text);

        // Two blows open the chest, which drops its coins, its talisman and an iron ore where it stands.
        WalkTo(0f, 2f);
        var chest = GameObject.Find("chest");
        for (int i = 0; i < 2; i++)
        {
            ReInput.SetAxis("Move Vertically", 1f);
            EngineLoop.Frames(2);
            Press("Melee", 0);
            ReInput.SetAxis("Move Vertically", 0f);
            EngineLoop.Frames(90);
        }
        Assert.Equal("open", chest.GetComponent<AnimationPlayback>().CurrentSkeleton.AnimationName);
        var loot = Object.FindObjectsOfType<WorldItem>().Where(w => w.transform.position == chest.transform.position).ToList();
        Assert.Contains(loot, w => w.ItemID == "talisman_enchanted_corn");

        // A second blow on the open chest drops nothing more.
        Press("Melee", 70);
        Assert.Equal(loot.Count, Object.FindObjectsOfType<WorldItem>().Count(w => w.transform.position == chest.transform.position));

        // The loot is taken once it has landed: the player steps off and onto it again.
        WalkTo(0f, 1f);
        WalkTo(0f, 3f);
        EngineLoop.Frames(60);
        Assert.Equal(1, player.Inventory.GetItemCount("talisman_enchanted_corn"));
        Assert.Equal(2, player.Inventory.GetItemCount("ore_iron"));
        Assert.Equal(1 + loot.Count(w => w.ItemID == "item_coin_pickup"), player.NrOfCoins);
        Assert.Equal(player.NrOfCoins.ToString(), counter.text);
    }

    [Fact]
    public void TheInteractionPromptByTheDrunkardStartsHisConversationAndItsTriggerMakesHimPassOut()
    {
        var drunkard = GameObject.Find("Drunkard");

        // Out of the prompt's reach the button does nothing.
        Press("Take", 60);
        Assert.False(DialogueManager.isConversationActive);

        WalkTo(-3f, 0f);
        Press("Take", 60);
        Assert.True(DialogueManager.isConversationActive);
        Assert.Equal("Hic... the whole forest spins, smith.", Subtitle());
        Assert.False(Player.GetComponent<PlayerController>().enabled);

        Press("AButton");
        Press("Dialogue0");
        Press("AButton");
        Assert.Equal("faint", drunkard.GetComponent<AnimationPlayback>().CurrentSkeleton.AnimationName);
        Press("AButton", 60);
        Assert.False(DialogueManager.isConversationActive);
        Assert.True(Player.GetComponent<PlayerController>().enabled);

        // Passed out, he has no prompt any more.
        Press("Take", 60);
        Assert.False(DialogueManager.isConversationActive);
    }

    [Fact]
    public void TheVendorsOfferIsBoughtThroughItsConversationWithCoinsOnlyWhenThePurseHoldsThePrice()
    {
        var player = YagaGame.CurrentGame.Player;
        int bread = player.Inventory.GetItemCount("magic_bread");

        // An empty purse: the offer cannot be taken and is hidden, so the first answer leaves.
        WalkTo(0f, -3f);
        Press("Take", 60);
        Press("AButton");
        Assert.False(DialogueManager.instance.CurrentConversationState.pcResponses[0].enabled);
        Assert.Equal("1. Nothing today.", Choice(0));
        Press("Dialogue0");
        Assert.Equal(0, player.NrOfCoins);
        Press("AButton", 60);
        Assert.False(DialogueManager.isConversationActive);
        Globals.Instance.GameActions.ChangeGold(Player, 7);
        EngineLoop.Frames(120);
        WalkTo(0f, 0f);
        WalkTo(0f, -3f);
        Press("Take", 60);
        Press("AButton");
        Press("Dialogue0");
        Assert.Equal("A fine choice.", Subtitle());
        Assert.Equal(2, player.NrOfCoins);
        Press("AButton", 120);
        Assert.Equal(bread + 1, player.Inventory.GetItemCount("magic_bread"));

        // Sold out, the offer is hidden.
        WalkTo(0f, 0f);
        WalkTo(0f, -3f);
        Press("Take", 60);
        Press("AButton");
        Assert.Equal("1. Nothing today.", Choice(0));
    }

    static string Choice(int index) =>
        GameObject.Find("DialogueManager/DialogueUI/main_panel/dialogue_choices/selection_" + index + "/frame/text").GetComponent<TMPro.TMP_Text>().text;

    [Fact]
    public void ThePortalsLeadToTheHallWhereTheEnemyComesToStrikeAndToTheCellarWhereTheBossBarFallsWithEachBlow()
    {
        WalkTo(3.5f, -3.5f);
        Press("Take", 120);
        Vector2 hall = GameObject.Find("spawn_hall").transform.position;
        Assert.Equal(hall, (Vector2)Player.transform.position);

        // The hall's encounter brings in the enemy at its spot; it sees the player, walks up and
        // strikes.
        Entity enemy = null;
        for (int i = 0; i < 120 && enemy == null; i++)
        {
            EngineLoop.Frames(1);
            enemy = Object.FindObjectsOfType<Entity>().FirstOrDefault(e => e.HasTag("enemy"));
        }
        Vector2 spot = GameObject.Find("vodyanoy_spot").transform.position;
        float health = Stats.HealthRatio;
        for (int i = 0; i < 300 && Stats.HealthRatio >= health; i++) EngineLoop.Frames(1);
        Assert.True(Stats.HealthRatio < health);
        Assert.True(Vector2.Distance(spot, enemy.transform.position) > 3f);
        Assert.True(Vector2.Distance(enemy.transform.position, Player.transform.position) < 1f);
        enemy.GetComponent<CharacterStats>().ForceKillEnemy();

        Vector2 back = GameObject.Find("portal_to_clearing").transform.position;
        WalkTo(back.x + 0.5f, back.y);
        Press("Take", 120);
        Assert.Equal(Vector2.zero, (Vector2)Player.transform.position);

        // In the cellar the boss's bar shows as its encounter brings it in, and falls with each blow.
        WalkTo(-3.5f, -3.5f);
        Press("Take", 120);
        var bars = GameObject.Find("HUD/boss_health/bars");
        Assert.True(bars.activeInHierarchy);
        var fill = bars.GetComponentInChildren<UnityEngine.UI.Image>();
        Assert.Equal(1f, fill.fillAmount);

        Entity boss = Object.FindObjectsOfType<Entity>().First(e => e.HasTag("boss"));
        boss.GetComponent<CharacterState>().DisableAIComponents();
        Assert.True(EngineLoop.FramesUntil(() => boss.GetComponent<Collider2D>().enabled && boss.GetComponent<CombatMoves>().CurrentCombatMoveName == null, 600));
        WalkTo(boss.transform.position.x - 1f, boss.transform.position.y);
        ReInput.SetAxis("Move Horizontally", 1f);
        EngineLoop.Frames(2);
        Press("Melee", 0);
        ReInput.SetAxis("Move Horizontally", 0f);
        EngineLoop.Frames(60);
        Assert.True(fill.fillAmount < 1f);
        Assert.Equal(boss.GetComponent<CharacterStats>().HealthRatio, fill.fillAmount);
    }

    [Fact]
    public void TheHallsBlockerHoldsThePlayerInWhileItsEnemyLivesAndItsKillLowersItAndLeavesTheRoomsReward()
    {
        WalkTo(3.5f, -3.5f);
        Press("Take", 120);
        Transform hall = GameObject.Find("hall").transform;
        var walls = hall.GetComponentInChildren<CombatBlockerArena>().GetComponentsInChildren<BoxCollider2D>();

        // The fight has raised the blocker that the map generator built: walking to the hall's
        // portal, on the road out, stops at its wall, and the portal is out of reach.
        Vector2 portal = GameObject.Find("portal_to_clearing").transform.position;
        WalkTo(portal.x, portal.y);
        Press("Take", 120);
        Assert.All(walls, w => Assert.True(w.enabled));
        Assert.InRange(Player.transform.position.x, hall.position.x + 6.5f, hall.position.x + 7.5f);

        // The kill lowers it, and the room's reward lies at its place to be picked up.
        Object.FindObjectsOfType<Entity>().First(e => e.HasTag("enemy")).GetComponent<CharacterStats>().ForceKillEnemy();
        EngineLoop.Frames(180);
        Assert.All(walls, w => Assert.False(w.enabled));
        Vector2 place = GameObject.Find("reward_location").transform.position;
        Assert.Contains(Object.FindObjectsOfType<WorldItem>(), w => w.ItemID == "magic_bread" && (Vector2)w.transform.position == place);
        int bread = YagaGame.CurrentGame.Player.Inventory.GetItemCount("magic_bread");
        WalkTo(place.x, place.y);
        EngineLoop.Frames(30);
        Assert.Equal(bread + 1, YagaGame.CurrentGame.Player.Inventory.GetItemCount("magic_bread"));
    }

    [Fact]
    public void TheCellarsBossIsTheVodyanoyMotherWhoHidesAndComesUpAtAnotherPuddleRagesAndTakesHerPuddlesWithHer()
    {
        var log = new System.Collections.Generic.List<string>();
        System.Action<string> output = Debug.Output;
        Debug.Output = line => { log.Add(line); output(line); };
        WalkTo(-3.5f, -3.5f);
        Press("Take", 120);
        Assert.True(GameObject.Find("HUD/boss_health/bars").activeInHierarchy);
        Assert.Contains("fmod: start event:/music/boss", log);
        Assert.DoesNotContain("fmod: start event:/music/combat", log);

        // The player strikes whenever she is up and near; she hides and comes up at another of her
        // puddles, and rages once below her health target.
        Entity boss = Object.FindObjectsOfType<Entity>().First(e => e.HasTag("boss"));
        var puddles = Object.FindObjectsOfType<Entity>().Where(e => e.name == "mama_puddle").ToList();
        var stats = boss.GetComponent<CharacterStats>();
        var body = boss.GetComponent<Collider2D>();
        var comings = new System.Collections.Generic.List<Vector2>();
        for (int i = 0, struck = -99; i < 4000 && !boss.IsDead; i++)
        {
            bool up = body.enabled;
            if (up && Vector2.Distance(boss.transform.position, Player.transform.position) < 1.3f && i - struck > 66)
            {
                struck = i;
                Press("Melee", 0);
            }
            EngineLoop.Frames(1);
            if (!up && body.enabled) comings.Add(boss.transform.position);
            Assert.Equal(stats.HealthRatio < 0.5f ? 1.5f : 1f, boss.TimeScaleBase);
        }
        Assert.True(boss.IsDead);
        Assert.True(comings.Count > 1);
        Assert.All(comings, at => Assert.Contains(puddles, p => (Vector2)p.transform.position == at));
        Assert.All(comings.Zip(comings.Skip(1)), two => Assert.NotEqual(two.First, two.Second));

        // Her death ends the boss music and takes her puddles.
        EngineLoop.Frames(150);
        Debug.Output = output;
        Assert.Contains("fmod: stop event:/music/boss", log);
        Assert.All(puddles, p => Assert.True(p == null));
    }

    [Fact]
    public void TheHUDsMinimapIsBuiltFromTheGeneratedLevelsGrid()
    {
        var minimap = GameObject.Find("HUD").GetComponent<MinimapManager>();
        MapGridData grid = Object.FindObjectOfType<MapGenerator>().State.grid;

        Assert.True(EngineLoop.FramesUntil(() => minimap.MinimapRawImage.texture != null, 600));
        Assert.True(minimap.CanDisplayMinimap());
        Assert.Equal(grid.SizeX * minimap.MapSizeMultiplier + minimap.BorderSize, minimap.MinimapRawImage.texture.width);
        Assert.Equal(grid.SizeY * minimap.MapSizeMultiplier + minimap.BorderSize, minimap.MinimapRawImage.texture.height);
    }

    [Fact]
    public void TheDrunkardsGiftAnswerOpensTheGiftScreenWhoseItemLeavesTheInventoryAndReachesHim()
    {
        var inventory = YagaGame.CurrentGame.Player.Inventory;
        inventory.SetItemCount("ore_iron", 1);

        WalkTo(-3f, 0f);
        Press("Take", 60);
        Press("AButton");
        Press("Dialogue2");
        Press("AButton", 60);
        Menus.Click(Menus.Cells<UINavigationElementInventoryItem>("GiftMenu(Clone)/Canvas/AllItemsTable/Scroll/Content")
            .First(c => c.ItemID == "ore_iron").gameObject);
        Menus.Click("GiftMenu(Clone)/Canvas/GiftPrompt/Button");
        Assert.Equal(0, inventory.GetItemCount("ore_iron"));

        // He thanks the player once the item has reached him.
        Assert.True(EngineLoop.FramesUntil(() => Subtitle() == "Bless you, smith! Hic...", 240));
    }
}

/// <summary>
/// README's lines as the host plays them.
/// </summary>
public class ReadmeLinesTests : HostedGame
{
    public ReadmeLinesTests() : base(start: false)
    {
    }

    /// <summary>
    /// README's world lines, played after the new game's and the story's by the host in a process of
    /// its own, as a new user runs them, end the cellar with the vodyanoy mother's death.
    /// </summary>
    [Fact]
    public void TheWorldsLinesEndTheCellarWithHerDeath()
    {
        var root = new DirectoryInfo(System.AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "README.md"))) root = root.Parent;
        string[] blocks = Regex.Matches(File.ReadAllText(Path.Combine(root.FullName, "README.md")), "```\n(.*?)```", RegexOptions.Singleline)
            .Select(m => m.Groups[1].Value.Replace("quit\n", "")).ToArray();
        string script = Path.Combine(Saves, "lines.txt");
        File.WriteAllText(script, blocks[0] + blocks[1] + blocks.First(b => b.Contains("# the portal to the cellar")));
        var start = new System.Diagnostics.ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, "Host.dll"));
        start.ArgumentList.Add(script);
        start.Environment["GAME_DATA_DIR"] = Saves;
        using var host = System.Diagnostics.Process.Start(start);
        string log = host.StandardOutput.ReadToEnd();
        host.WaitForExit();

        string cellar = log.Substring(log.IndexOf("fmod: start event:/music/boss"));
        Assert.Contains("fmod: start event:/characters/vodyanoy/vodyanoy_death", cellar);
        Assert.Contains("fmod: stop event:/music/boss", cellar);
    }
}

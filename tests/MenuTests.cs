using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using yaga.code.engine;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.user_data;
using yaga.code.game.user_data.data;
using yaga.code.game.utils;
using Object = UnityEngine.Object;

/// <summary>
/// The game as the host starts it: the first scene, the current game's level with the player in it
/// and the main menu over it; the main menu is then put away and gameplay starts, as resuming the
/// game does, and the player walks.
/// </summary>
public abstract class MenuGame : HostedGame
{
    protected MenuGame()
    {
        Object.FindObjectsOfType<yaga.code.engine.ui.menus.YagaShowHideScreenManager>().First(m => m.MenuName == "main_menu").CloseMenu();
        YagaGame.Director.StartGameplay(false);
        ReInput.SetAxis("Move Horizontally", 1f);
        EngineLoop.Frames(10);
        ReInput.SetAxis("Move Horizontally", 0f);
        EngineLoop.Frames(60);
    }
}

/// <summary>
/// What the host does with the menus: clicks on buttons, presses of the player's buttons.
/// </summary>
static class Menus
{
    public static PlayerController Player => Globals.Instance.CurentGameState.GetPlayer(0).GetComponent<PlayerController>();

    public static Inventory Inventory => YagaGame.CurrentGame.Player.Inventory;

    public static void Click(string path) => Click(GameObject.Find(path));

    public static void Click(GameObject button)
    {
        Assert.True(button != null && button.GetComponent<Button>().isActiveAndEnabled, "the button is not on screen");
        button.GetComponent<Button>().onClick.Invoke();
        EngineLoop.Frames(2);
    }

    /// <summary>
    /// Presses and releases a button, after the prompts' wait for input.
    /// </summary>
    public static void Press(string action)
    {
        EngineLoop.Frames(60);
        ReInput.Press(action);
        EngineLoop.Frames(2);
        ReInput.Release(action);
        EngineLoop.Frames(2);
    }

    /// <summary>
    /// The cells of a table, in their order on screen.
    /// </summary>
    public static T[] Cells<T>(string content) where T : Component =>
        GameObject.Find(content).GetComponentsInChildren<T>();
}

public class MenuTests : MenuGame
{
    const string Inventory = "CharacterMenu(Clone)/Canvas/Inventory/";
    const string Forge = "CraftingMenu(Clone)/Canvas/";
    const string Salvage = "SalvageMenu(Clone)/Canvas/";
    const string Gift = "GiftMenu(Clone)/Canvas/";

    /// <summary>
    /// The HUD's items (data/scenes/world.json, HUD/ivan_ui/items): hidden with the HUD under the
    /// character screen; once it closes, the equipped tool's icon and the magic bread's, whose count
    /// follows the bread eaten.
    /// </summary>
    [Fact]
    public void TheHudShowsTheEquippedToolAndTheMagicItemWithItsCount()
    {
        var display = Object.FindObjectOfType<UIItemsDisplayController>();
        int bread = Menus.Inventory.GetItemCount("magic_bread");
        Menus.Inventory.AddWeapon(Menus.Player.Entity, new WeaponData("tool_sickle", "ore_iron"), true);

        Menus.Press("CharacterScreen");
        EngineLoop.Frames(5);
        Assert.False(display.MagicItemSprite.isActiveAndEnabled);
        Menus.Click(Inventory + "ClosePrompt/Button");
        EngineLoop.Frames(30);

        Assert.True(display.SecondaryWeaponSprite.isActiveAndEnabled);
        Assert.Equal(Menus.Inventory.EquippedTool.UISprite, display.SecondaryWeaponSprite.sprite);
        Assert.Equal("ui_magic_bread", display.MagicItemSprite.sprite.name);
        Assert.Equal(bread.ToString(), display.MagicItemCharges.text);
        Menus.Press("Item");
        Assert.Equal((bread - 1).ToString(), display.MagicItemCharges.text);
    }

    [Fact]
    public void TheInventoryListsTheItemsAndEquippingChangesWhatThePlayerHolds()
    {
        Entity player = Menus.Player.Entity;
        Menus.Inventory.AddWeapon(player, new WeaponData("hammer", "ore_iron"));
        Menus.Inventory.AddWeapon(player, new WeaponData("tool_sickle", "ore_iron"));
        Menus.Inventory.AddItem("talisman_enchanted_corn");

        Menus.Press("CharacterScreen");

        var hammers = Menus.Cells<UINavigationElementInventoryItem>(Inventory + "HammersTable/Scroll/Content")
            .Where(c => c.RepresentedItemType == ItemType.ItemTypeHammer).ToArray();
        Assert.Equal(Menus.Inventory.Hammers.Select(h => h.Data.UniqueId), hammers.Select(c => c.Weapon.Data.UniqueId));
        Menus.Click(hammers.First(c => c.Weapon.Data.UniqueId == "hammer_ore_iron").gameObject);
        Menus.Click(Inventory + "EquipPrompt/Button");
        Assert.Equal("ore_iron", Menus.Inventory.EquippedHammer.Data.OreId);

        Menus.Click(Inventory + "Tabs/Tools");
        Menus.Click(Menus.Cells<UINavigationElementInventoryItem>(Inventory + "ToolsTable/Scroll/Content")[0].gameObject);
        Menus.Click(Inventory + "EquipPrompt/Button");
        Assert.Equal("tool_sickle", Menus.Inventory.EquippedTool.Id);

        Menus.Click(Inventory + "Tabs/MagicItems");
        var magicItems = Menus.Cells<UINavigationElementInventoryItem>(Inventory + "MagicItemsTable/Scroll/Content");
        Assert.Equal("magic_bread", magicItems[0].ItemID);
        Menus.Click(magicItems[0].gameObject);
        Menus.Click(Inventory + "UnequipPrompt/Button");
        Assert.Null(Menus.Inventory.EquippedMagicItem);
        Menus.Click(Inventory + "EquipPrompt/Button");
        Assert.Equal("magic_bread", Menus.Inventory.EquippedMagicItem);

        Menus.Click(Inventory + "Tabs/Talismans");
        Menus.Click(Menus.Cells<UINavigationElementInventoryItem>(Inventory + "TalismansTable/Scroll/Content")[0].gameObject);
        Menus.Click(Inventory + "EquipPrompt/Button");
        Assert.True(Menus.Inventory.TalismanIsEquiped("talisman_enchanted_corn"));
        Assert.NotNull(GameObject.Find(Inventory + "UnequipPrompt"));
    }

    /// <summary>
    /// The cheats' hammers and tools of every ore show their icons and names, and the silver hammer's
    /// Details show the silver's row: its icon and what it gives the hammer.
    /// </summary>
    [Fact]
    public void TheCheatsWeaponsOfEveryOreShowTheirIconsNamesAndOreRows()
    {
        var cheats = new GameObject().AddComponent<yaga.code.engine.ui.menus.CheatsMenuManager>();
        cheats.AddHammers();
        cheats.AddTools();
        Menus.Press("CharacterScreen");

        foreach (var table in new[] { "Hammers", "Tools" })
        {
            Menus.Click(Inventory + "Tabs/" + table);
            foreach (var cell in Menus.Cells<UINavigationElementInventoryItem>(Inventory + table + "Table/Scroll/Content").Where(c => c.Weapon != null))
            {
                Assert.NotNull(cell.Foreground.sprite);
                Menus.Click(cell.gameObject);
                Assert.DoesNotContain("_ore_", GameObject.Find(Inventory + "Selected/Name").GetComponent<TMPro.TextMeshProUGUI>().text);
            }
        }

        Menus.Click(Inventory + "Tabs/Hammers");
        Menus.Click(Menus.Cells<UINavigationElementInventoryItem>(Inventory + "HammersTable/Scroll/Content").First(c => c.Weapon?.Data.OreId == "ore_silver").gameObject);
        Menus.Click(Inventory + "DetailsPrompt/Button");
        var oreRow = GameObject.Find(Inventory + "WeaponDetails/Enhancements").GetComponentInChildren<EhancementProperty>();
        Assert.Equal("ui_ore_silver", oreRow.EnhancementThumbnail.sprite.name);
        Assert.Equal("The hammer strikes critically more often.", oreRow.EnhancementDescription.text);
    }

    /// <summary>
    /// The gear panel follows the Equip and Unequip prompts (AButton) at once, with no tab change.
    /// </summary>
    [Fact]
    public void TheGearPanelShowsTheCornOnlyWhileItIsEquipped()
    {
        Menus.Inventory.AddItem("talisman_enchanted_corn");
        Menus.Press("CharacterScreen");
        Menus.Click(Inventory + "Tabs/Talismans");
        Menus.Click(Menus.Cells<UINavigationElementInventoryItem>(Inventory + "TalismansTable/Scroll/Content")[0].gameObject);
        Image slot = GameObject.Find(Inventory + "Gear/Talisman1/Foreground").GetComponent<Image>();

        Menus.Press("AButton");
        Assert.True(slot.isActiveAndEnabled);
        Assert.Equal("ui_talisman_enchanted_corn", slot.sprite.name);
        Menus.Press("AButton");
        Assert.False(slot.isActiveAndEnabled);
    }

    /// <summary>
    /// Closed and opened again, the character screen lists what the inventory holds then.
    /// </summary>
    [Fact]
    public void TheCharacterScreenOpensAgainOnTheInventoryAsItIsThen()
    {
        Menus.Press("CharacterScreen");
        Menus.Click(Inventory + "ClosePrompt/Button");
        Menus.Inventory.AddItem("talisman_enchanted_corn");

        Menus.Press("CharacterScreen");
        Menus.Click(Inventory + "Tabs/Talismans");
        Assert.Equal("talisman_enchanted_corn", Menus.Cells<UINavigationElementInventoryItem>(Inventory + "TalismansTable/Scroll/Content")[0].ItemID);
    }

    /// <summary>
    /// A release build has no debug console. In a development build, each item named on it drops
    /// by the player: an entry erased with backspaces leaves room for the next one.
    /// </summary>
    [Fact]
    public void TheDebugConsoleOfADevelopmentBuildDropsEachItemTypedAfterTheLastIsErased()
    {
        Input.Release(KeyCode.Backslash);
        EngineLoop.Frames(1);
        Assert.DoesNotContain(Object.FindObjectsOfType<DebugConsole>(), console => console.isActiveAndEnabled);

        System.Environment.SetEnvironmentVariable("GAME_DEV_BUILD", "1");
        Quit();
        Start();
        Play();
        var before = Object.FindObjectsOfType<WorldItem>();
        foreach (string entry in new[] { "magic_bread", new string('\b', "magic_bread".Length) + "ore_iron" })
        {
            Input.Release(KeyCode.Backslash);
            EngineLoop.Frames(1);
            Input.Type(entry);
            EngineLoop.Frames(1);
            Input.Release(KeyCode.Return);
            EngineLoop.Frames(1);
            Input.Release(KeyCode.Backslash);
            EngineLoop.Frames(2);
        }
        Assert.Equal(new[] { "magic_bread", "ore_iron" }, Object.FindObjectsOfType<WorldItem>().Except(before).Select(item => item.ItemID).OrderBy(id => id));
    }

    /// <summary>
    /// At an anvil with one enhancement slot: the hammer blueprint, the iron ore and the bouncing
    /// head; the forging move ends with the new hammer in the inventory.
    /// </summary>
    [Fact]
    public void CraftingAWeaponSpendsTheOreAndTheEnhancementAndAddsIt()
    {
        YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("anvil_upgrade_enhancements_1", "true");
        Menus.Inventory.SetItemCount("ore_iron", 1);
        Menus.Inventory.AddItem("enhancement_hammer_bouncer");

        OpenForgeOnHammer();
        Menus.Click(Forge + "Components/Slots/Ore/OreSlotCell(Clone)");
        Menus.Click(TableCell(Forge + "Components/Inventory/OreTable/Scroll/Content", "ore_iron"));
        Menus.Click(Forge + "Components/SelectPrompt/Button");
        Menus.Click(Forge + "Components/Slots/Enhancements/EnhancementMaterialSlotCell(Clone)");
        Menus.Click(TableCell(Forge + "Components/Inventory/EnhancementsTable/Scroll/Content", "enhancement_hammer_bouncer"));
        Menus.Click(Forge + "Components/SelectPrompt/Button");
        Menus.Click(Forge + "Components/CraftPrompt/Button");
        Menus.Click(Forge + "Components/Confirmation/ConfirmPrompt/Button");

        Assert.Equal(0, Menus.Inventory.GetItemCount("ore_iron"));
        Assert.Equal(0, Menus.Inventory.GetItemCount("enhancement_hammer_bouncer"));
        Assert.True(EngineLoop.FramesUntil(() => Menus.Inventory.Hammers.Any(h => h.Data.UniqueId == "hammer_ore_iron_enhancement_hammer_bouncer"), 300));
    }

    /// <summary>
    /// Once the blueprint is picked the ore slot has the focus: AButton opens the ores, the first of
    /// them current and shown in the Selected panel before the cursor moves, and AButton again puts
    /// it, the new game's iron ore, in the slot.
    /// </summary>
    [Fact]
    public void AfterTheBlueprintAButtonTakesTheFirstOre()
    {
        OpenForgeOnHammer();
        Menus.Press("AButton");
        Assert.Equal(new[] { "Iron ore", "Ore", "Forged into a weapon, it makes it heavier." }, new[] { "Name", "Type", "Description" }
            .Select(text => GameObject.Find(Forge + "Components/Selected/" + text).GetComponent<TMPro.TextMeshProUGUI>().text));
        Menus.Press("AButton");

        var slot = GameObject.Find(Forge + "Components/Slots/Ore/OreSlotCell(Clone)").GetComponent<UINavigationElementSelectedMaterial>();
        Assert.Equal("ore_iron", slot.RepresentedItem?.Id);
    }

    /// <summary>
    /// With no ore in the inventory the ore slot stays empty, the craft prompt is not offered and
    /// its button does nothing: no weapon, the enhancement kept.
    /// </summary>
    [Fact]
    public void CraftingWithoutAnOreIsRefused()
    {
        Menus.Inventory.RemoveItem("ore_iron", Menus.Player.Entity, -1);
        Menus.Inventory.RemoveItem("ore_bronze", Menus.Player.Entity, -1);
        Menus.Inventory.AddItem("enhancement_hammer_bouncer");
        int enhancements = Menus.Inventory.GetItemCount("enhancement_hammer_bouncer");
        int hammers = Menus.Inventory.Hammers.Count;

        OpenForgeOnHammer();
        Menus.Click(Forge + "Components/Slots/Ore/OreSlotCell(Clone)");
        Menus.Click(Forge + "Components/SelectPrompt/Button");
        Assert.Null(GameObject.Find(Forge + "Components/CraftPrompt"));
        Menus.Press("XButton");
        EngineLoop.Frames(120);

        Assert.Null(GameObject.Find(Forge + "Components/Confirmation"));
        Assert.Equal(hammers, Menus.Inventory.Hammers.Count);
        Assert.Equal(enhancements, Menus.Inventory.GetItemCount("enhancement_hammer_bouncer"));
    }

    /// <summary>
    /// Breaking down a forged hammer removes it at once; its ore comes back when the bench closes,
    /// and its enhancement at the chance of the highest salvage upgrade held.
    /// </summary>
    [Fact]
    public void SalvagingAWeaponGivesItsOreBack()
    {
        Menus.Inventory.AddWeapon(Menus.Player.Entity, new WeaponData("hammer", "ore_bronze", new System.Collections.Generic.List<string> { "enhancement_hammer_bouncer" }));
        Menus.Inventory.RemoveItem("ore_bronze", Menus.Player.Entity, -1);
        int enhancements = Menus.Inventory.GetItemCount("enhancement_hammer_bouncer");
        YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("anvil_upgrade_salvage_1", "true");
        YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag("anvil_upgrade_salvage_3", "true");

        Globals.Instance.Events.PostPersistentEvent(YagaEvents.OpenSalvageUI, new OpenSalvageUIEventArgs { Player = Globals.Instance.CurentGameState.GetPlayer(0) });
        EngineLoop.Frames(5);
        var bench = GameObject.Find("SalvageMenu(Clone)").GetComponentInChildren<UISalvageController>();
        bench.SalvageChanceLevel1 = 0;
        bench.SalvageChanceLevel3 = 100;
        var cell = Menus.Cells<UINavigationElementInventoryItem>(Salvage + "Table/Scroll/Content")
            .First(c => c.Weapon != null && c.Weapon.Data.OreId == "ore_bronze");
        Menus.Click(cell.gameObject);
        Menus.Click(Salvage + "SalvagePrompt/Button");
        Menus.Click(Salvage + "BreakdownConfirmation/ConfirmPrompt/Button");
        Assert.DoesNotContain(Menus.Inventory.Hammers, h => h.Data.OreId == "ore_bronze");

        Menus.Click(Salvage + "ClosePrompt/Button");
        EngineLoop.Frames(5);

        Assert.Equal(1, Menus.Inventory.GetItemCount("ore_bronze"));
        Assert.Equal(enhancements + 1, Menus.Inventory.GetItemCount("enhancement_hammer_bouncer"));
    }

    /// <summary>
    /// The sell screen opened towards a merchant, as the dialogue opens it: the ore sold leaves the
    /// inventory, flies to the merchant once the screen closes, and the merchant pays its value.
    /// </summary>
    [Fact]
    public void SellingAnItemSendsItToTheMerchantWhoPaysThePlayer()
    {
        Entity player = Menus.Player.Entity;
        var merchant = Object.Instantiate(Resources.Load<GameObject>("npcs/merchant"), player.transform.position + new Vector3(2, 0, 0), Quaternion.identity).GetComponent<Entity>();
        Menus.Inventory.SetItemCount("ore_iron", 1);
        int coins = YagaGame.CurrentGame.Player.NrOfCoins;

        Globals.Instance.Events.PostPersistentEvent((uint)yaga.code.engine.GameEvents.OpenGiftUiRequest, new GiftProcessStartedEventArgs
        {
            Player = Globals.Instance.CurentGameState.GetPlayer(0), RecipientId = merchant.Id, ScreenType = yaga.code.game.UI.TradeScreenType.InventoryScreenTypeTrade
        });
        EngineLoop.Frames(5);
        Menus.Click(TableCell(Gift + "AllItemsTable/Scroll/Content", "ore_iron"));
        Menus.Click(Gift + "SellPrompt/Button");
        Assert.Equal(0, Menus.Inventory.GetItemCount("ore_iron"));
        Menus.Click(Gift + "ClosePrompt/Button");

        Assert.True(EngineLoop.FramesUntil(() => YagaGame.CurrentGame.Player.NrOfCoins == coins + 10, 180));
    }

    static GameObject TableCell(string content, string itemId) =>
        Menus.Cells<UINavigationElementInventoryItem>(content).First(c => c.ItemID == itemId).gameObject;

    static void OpenForgeOnHammer()
    {
        Globals.Instance.Events.PostPersistentEvent((uint)DaemonEvent.OpenCraftingUIRequested,
            new CraftingUIRequestedArgs { MenuName = "crafting_menu", PlayerController = Menus.Player });
        EngineLoop.Frames(15);
        var blueprint = Menus.Cells<UINavigationElementBlueprint>(Forge + "Blueprints/Scroll/Content")
            .First(c => c.WeaponDefinition.name == "hammer");
        Menus.Click(blueprint.gameObject);
    }
}

/// <summary>
/// The camp's anvil, reached as a chapter's end reaches the camp.
/// </summary>
public class AnvilTests : MenuGame
{
    const string Forge = "CraftingMenu(Clone)/Canvas/";

    /// <summary>
    /// At the camp, the walk over the tools' blueprints to the anvil, whose first answer opens the
    /// forge: its blueprints.
    /// </summary>
    static UINavigationElementBlueprint[] OpenTheForge()
    {
        YagaGame.Stories.HandleChapterEnd(ChapterEndOptions.GoToCrossroads);
        Assert.True(EngineLoop.FramesUntil(() => GameObject.Find("camp/Anvil") != null && !YagaGame.Director.IsDuringLoading(), 900));
        ReInput.SetAxis("Move Horizontally", -1f);
        EngineLoop.Frames(45);
        ReInput.SetAxis("Move Horizontally", 0f);

        Menus.Press("Take");
        Menus.Press("Dialogue0");
        EngineLoop.Frames(15);
        return Menus.Cells<UINavigationElementBlueprint>(Forge + "Blueprints/Scroll/Content");
    }

    /// <summary>
    /// In demo mode the forge lists every weapon's blueprint, those that nothing unlocked too.
    /// </summary>
    [Fact]
    public void InDemoModeTheForgeListsEveryBlueprint()
    {
        YagaGame.MetaData.Settings.IsDemoMode = true;
        Assert.Equal(new[] { "hammer", "tool_sickle", "tool_cartwheel", "tool_bearpaw", "tool_chained_fork" }, OpenTheForge().Select(c => c.WeaponDefinition.name));
    }

    /// <summary>
    /// The tools' blueprints on the way to the anvil unlock them; the anvil's conversation opens
    /// the forge, which lists the hammer, the sickle and the cartwheel, where the iron ore makes the
    /// sickle, and then the salvage bench.
    /// </summary>
    [Fact]
    public void TheAnvilsConversationForgesAnUnlockedToolAndOpensTheSalvageBench()
    {
        int ore = Menus.Inventory.GetItemCount("ore_iron");
        var blueprints = OpenTheForge();
        Assert.Equal(new[] { "hammer", "tool_sickle", "tool_cartwheel" }, blueprints.Select(c => c.WeaponDefinition.name));
        Menus.Click(blueprints[1].gameObject);
        Menus.Click(Forge + "Components/Slots/Ore/OreSlotCell(Clone)");
        Menus.Click(Menus.Cells<UINavigationElementInventoryItem>(Forge + "Components/Inventory/OreTable/Scroll/Content").First(c => c.ItemID == "ore_iron").gameObject);
        Menus.Click(Forge + "Components/SelectPrompt/Button");
        Menus.Click(Forge + "Components/CraftPrompt/Button");
        Menus.Click(Forge + "Components/Confirmation/ConfirmPrompt/Button");
        Assert.True(EngineLoop.FramesUntil(() => Menus.Inventory.Tools.Any(t => t.Data.UniqueId == "tool_sickle_ore_iron"), 300));
        Assert.Equal(ore - 1, Menus.Inventory.GetItemCount("ore_iron"));

        Menus.Press("Take");
        Menus.Press("Dialogue1");
        EngineLoop.Frames(5);
        Menus.Click("SalvageMenu(Clone)/Canvas/ClosePrompt/Button");
        Assert.False(PixelCrushers.DialogueSystem.DialogueManager.isConversationActive);
    }
}

public class PauseMenuTests : MenuGame
{
    const string Pause = "PauseMenu(Clone)/Canvas/";

    /// <summary>
    /// The Menu button stops the game under the pause menu, which hides the HUD with its minimap;
    /// quitting to the main menu asks first, and the yes leaves both menus for the game's start:
    /// its level loads again under the title.
    /// </summary>
    [Fact]
    public void TheMenuButtonPausesAndAConfirmedQuitGoesBackToTheTitle()
    {
        GameObject minimap = GameObject.Find("HUD/ivan_ui/minimap");
        Assert.True(minimap.activeInHierarchy);
        Menus.Press("Menu");
        EngineLoop.Frames(20);

        Assert.NotNull(GameObject.Find(Pause + "Root/Resume"));
        Assert.Equal(0f, Menus.Player.Entity.GetElapsedGameTime());
        Assert.False(minimap.activeInHierarchy);

        Menus.Click(Pause + "Root/QuitToMainMenu");
        EngineLoop.Frames(20);
        Assert.Null(GameObject.Find(Pause + "Root/Resume"));
        Menus.Click("QuitMenu(Clone)/Canvas/Yes");

        Assert.Null(GameObject.Find("QuitMenu(Clone)/Canvas/Yes"));
        Assert.Null(GameObject.Find(Pause + "Root/Resume"));
        Assert.True(YagaGame.Director.IsDuringLoading());
        Assert.True(EngineLoop.FramesUntil(() => GameObject.Find("MainMenu(Clone)/Canvas/Content/Root/Play") != null, 900));
    }

    /// <summary>
    /// Under the pause menu the player's input map holds no movement: Move held plays no run.
    /// </summary>
    [Fact]
    public void MoveHeldUnderThePauseMenuLogsNoFootstep()
    {
        Menus.Press("Menu");
        EngineLoop.Frames(20);
        Assert.NotNull(GameObject.Find(Pause + "Root/Resume"));

        ReInput.SetAxis("Move Horizontally", 1f);
        Assert.DoesNotContain("fmod: start event:/ivan/ivan_footstep", LevelDataTests.Logged(() => EngineLoop.Frames(60)));
    }
}

/// <summary>
/// Help, controls and credits, from the main menu's help and options and then from the pause
/// menu's: each opens over the menu, and its Back goes back to that menu.
/// </summary>
public class HelpMenusTests : HostedGame
{
    [Fact]
    public void TheMainAndPauseMenusOpenHelpControlsAndCreditsAndGoBack()
    {
        Menus.Click("MainMenu(Clone)/Canvas/Content/Root/HelpAndOptions");
        OpenEachAndGoBack("MainMenu(Clone)/Canvas/Content/HelpAndOptions/");

        Object.FindObjectsOfType<yaga.code.engine.ui.menus.YagaShowHideScreenManager>().First(m => m.MenuName == "main_menu").CloseMenu();
        Play();
        Menus.Press("Menu");
        EngineLoop.Frames(20);
        Menus.Click("PauseMenu(Clone)/Canvas/Root/HelpAndOptions");
        OpenEachAndGoBack("PauseMenu(Clone)/Canvas/HelpAndOptions/");
    }

    /// <summary>
    /// The options' Controls open the controls over the options, and their Back goes back to them.
    /// </summary>
    [Fact]
    public void TheOptionsOpenTheControlsAndGoBack()
    {
        const string Controls = "OptionsMenu(Clone)/options_menu_canvas/background/Controls";
        Menus.Click("MainMenu(Clone)/Canvas/Content/Root/HelpAndOptions");
        Menus.Click("MainMenu(Clone)/Canvas/Content/HelpAndOptions/Options");
        EngineLoop.Frames(20);

        Menus.Click(Controls);
        Assert.Null(GameObject.Find(Controls));
        Menus.Click("ControllerButtonsMenu(Clone)/controller_buttons_layout_canvas/bottom_bar/back_indicator/Button");
        Assert.NotNull(GameObject.Find(Controls));
    }

    /// <summary>
    /// Left alone, the credits wait, scroll to their end, wait again and fade out, and the menu
    /// that opened them shows again.
    /// </summary>
    [Fact]
    public void TheCreditsScrollToTheirEndAndCloseByThemselves()
    {
        Menus.Click("MainMenu(Clone)/Canvas/Content/Root/HelpAndOptions");
        Menus.Click("MainMenu(Clone)/Canvas/Content/HelpAndOptions/Credits");
        var scroll = GameObject.Find("CreditsMenu(Clone)/credits_menu_canvas/Scroll").GetComponent<ScrollRect>();

        EngineLoop.Frames(300);
        Assert.True(scroll.verticalNormalizedPosition < 1f);
        Assert.True(EngineLoop.FramesUntil(() => GameObject.Find("MainMenu(Clone)/Canvas/Content/HelpAndOptions/Credits") != null, 1200));
        Assert.True(scroll.verticalNormalizedPosition <= 0f);
    }

    static void OpenEachAndGoBack(string menu)
    {
        foreach ((string button, string back) in new[]
        {
            ("Help", "HintsMenu(Clone)/Canvas/BackPrompt/Button"),
            ("Controls", "ControllerButtonsMenu(Clone)/controller_buttons_layout_canvas/bottom_bar/back_indicator/Button"),
            ("Credits", "CreditsMenu(Clone)/credits_menu_canvas/tooltips/prompt_back/Button"),
        })
        {
            Menus.Click(menu + button);
            Assert.Null(GameObject.Find(menu + button));
            Menus.Click(back);
            Assert.NotNull(GameObject.Find(menu + button));
        }
    }
}

/// <summary>
/// Demo mode, in a development build: the cheats' Demo mode, from the main menu, is saved at once
/// and the active slot's game loaded again; started again, the title says demo, and the pause
/// menu's Restart demo starts a new game in the slot with the demo's kit. Pressed again, Demo mode
/// is off, and the cheats' Reset game data starts a new game with the normal kit.
/// </summary>
public class DemoModeTests : HostedGame
{
    const string MainMenu = "MainMenu(Clone)/Canvas/Content/";

    public DemoModeTests()
    {
        System.Environment.SetEnvironmentVariable("GAME_DEV_BUILD", "1");
        StoryTests.NewGame();
        StoryTests.Pick(0);
    }

    static void Restart()
    {
        Quit();
        Start();
    }

    static void Cheat(string cheat)
    {
        Menus.Click(MainMenu + "Root/HelpAndOptions");
        Menus.Click(MainMenu + "HelpAndOptions/Cheats");
        EngineLoop.Frames(20);
        Menus.Click("CheatsMenu(Clone)/Canvas/Root/" + cheat);
        Assert.True(EngineLoop.FramesUntil(() => !YagaGame.Director.IsDuringLoading(), 900));
    }

    [Fact]
    public void DemoModeIsKeptAcrossARestartAndRestartDemoStartsANewGameWithTheDemosKit()
    {
        Restart();
        Cheat("DemoMode");
        Restart();
        Assert.Equal("yaga (demo) v1.0", GameObject.Find("MainMenu(Clone)/Canvas/Version").GetComponent<TMPro.TMP_Text>().text);

        Menus.Click(MainMenu + "Root/Play");
        EngineLoop.Frames(300);
        Menus.Inventory.SetItemCount("magic_bread", 0);
        Menus.Press("Menu");
        EngineLoop.Frames(20);
        var log = LevelDataTests.Logged(() =>
        {
            Menus.Click("PauseMenu(Clone)/Canvas/Root/RestartDemo");
            Assert.True(EngineLoop.FramesUntil(() => !YagaGame.Director.IsDuringLoading(), 900));
        });
        Assert.DoesNotContain(log, line => line.Contains("not found"));
        Assert.Equal(3, Menus.Inventory.GetItemCount("magic_bread"));
        Assert.Equal(199, YagaGame.CurrentGame.Player.NrOfCoins);
        Assert.Equal(5, Menus.Inventory.GetItemCount("magic_fresh_water"));
        Assert.Equal(new[] { "tool_cartwheel", "tool_bearpaw", "tool_chained_fork", "tool_sickle" }, Menus.Inventory.Tools.Select(t => t.Id));

        Restart();
        Cheat("DemoMode");
        Assert.False(YagaGame.MetaData.Settings.IsDemoMode);
        Restart();
        Assert.Equal("yaga v1.0", GameObject.Find("MainMenu(Clone)/Canvas/Version").GetComponent<TMPro.TMP_Text>().text);
        Cheat("ResetGameData");
        Assert.Equal(0, YagaGame.CurrentGame.Player.NrOfCoins);
        Assert.Empty(Menus.Inventory.Tools);
        Assert.Equal(3, Menus.Inventory.GetItemCount("magic_bread"));
    }

    /// <summary>
    /// Out of demo mode the pause menu has no Restart demo.
    /// </summary>
    [Fact]
    public void ThePauseMenuHasNoRestartDemoOutOfDemoMode()
    {
        Menus.Press("Menu");
        EngineLoop.Frames(20);
        Assert.NotNull(GameObject.Find("PauseMenu(Clone)/Canvas/Root/Resume"));
        Assert.Null(GameObject.Find("PauseMenu(Clone)/Canvas/Root/RestartDemo"));
    }
}

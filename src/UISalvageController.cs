/*
 * Drives the salvage screen. A bus event opens it for one player, and an inventory table lists
 * every item but only the hammers and tools whose ore is not "ore_none". Selecting a cell fills
 * the description panel and shows the salvage and details prompts. A salvage goes through a
 * confirmation menu, removes the weapon from the inventory at once and queues its ore plus any
 * enhancements that win a chance roll. The queued items reach the player, as ItemReceived events,
 * only when the screen closes. While the confirmation or details menu is open, the prompts and
 * table navigation are disabled, and hiding the menu re-enables them.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.components;
using yaga.code.game.enums;
using yaga.code.game.items;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.ui;
using yaga.code.game.user_data;
using yaga.code.game.utils;


/// <summary>
/// Serves as the delegate for the inventory table, the breakdown confirmation menu and the details
/// screen; each is handed this controller through its ResetMenu call.
/// </summary>
public class UISalvageController : InventoryDelegate, BreakdownConfirmationMenuDelegate, DetailsScreenDelegate
{
    /// <summary>
    /// Subscriber name given to the event bus for both event types this controller processes.
    /// </summary>
    private const string UniqueName = "UISalvageController";
    [Header("Canvas")] public Canvas Canvas;

    [Header("Table Managers")] public InventoryTableViewManager AllItemsTableManager;

    [Header("Navigation Controllers")] public UIInventoryNavigationController AllItemsNavigationController;

    [Header("Actions Prompts")] public ControllerAwarePrompt InventoryClosePrompt;
    public ControllerAwarePrompt SalvagePrompt;
    public ControllerAwarePrompt DetailsPrompt;

    [Header("Current selection")] public Image ItemThumbnail;
    public TextMeshProUGUI SelectedItemNameText;
    public TextMeshProUGUI SelectedItemTypeText;
    public TextMeshProUGUI SelectedItemDescriptionText;
    public GameObject SelectedItemEnhancementsContainer;
    public GameObject ItemEnhancementCell;

    [Header("Breakdown Confirmation")] public BreakdownConfirmationManager BreakdownConfirmationManager;

    [Header("Details Menu")] public WeaponDetailsMenuManager WeaponDetailsMenuManager;

    /// <summary>
    /// Percent chances for each forged enhancement, one per salvage upgrade flag; Breakdown rolls
    /// with 0 when no flag is set.
    /// </summary>
    [Header("Salvage Upgrades Values")] public float SalvageChanceLevel1 = 10f;
    public float SalvageChanceLevel2 = 20f;
    public float SalvageChanceLevel3 = 35f;

    /// <summary>
    /// Set by the InventoryChanged event and consumed by RefreshDataIfNeeded, which rebuilds the
    /// table once and clears it.
    /// </summary>
    private bool inventoryChanged = false;
    private PlayerController playerController;
    private InputData inputData;
    /// <summary>
    /// Last hammer or tool cell selected; Breakdown acts on it and returns early while it is null.
    /// </summary>
    private UINavigationElementInventoryItem currentSelectedCell;
    /// <summary>
    /// Weapon of that cell, handed to the details screen and used to restore the panel when a hover
    /// ends.
    /// </summary>
    private Weapon CurrentSelectedWeapon;
    /// <summary>
    /// Value returned by TransitionTo when the screen opens, handed back to TransitionTo in
    /// OnClose.
    /// </summary>
    private PostProcType cachedPostProcEffect;

    private string CurrentSelectionID = string.Empty;
    
    /// <summary>
    /// Ids queued by Breakdown across any number of salvages in one visit, emptied once they are
    /// posted on close.
    /// </summary>
    private List<string> itemsToBeRecovered;
    
    /// <summary>
    /// Delegates built once in Start and reused by Update, so no new delegate is made from the
    /// method group each frame.
    /// </summary>
    private YagaBusSystem.FrameEventCallback OnOpenSalvageUI_cb;
    private YagaBusSystem.FrameEventCallback OnInventoryChanged_cb;

    private void Start()
    {
        SalvagePrompt.OnUserAction += OnSalvage;
        DetailsPrompt.OnUserAction += OnDetails;
        InventoryClosePrompt.OnUserAction += OnClose;

        itemsToBeRecovered = new List<string>();
        
        this.OnOpenSalvageUI_cb = OnOpenSalvageUI;
        this.OnInventoryChanged_cb = OnInventoryChanged;
    }

    private void Destroy()
    {
        SalvagePrompt.OnUserAction -= OnSalvage;
        DetailsPrompt.OnUserAction -= OnDetails;
        InventoryClosePrompt.OnUserAction -= OnClose;
    }

    private void Update()
    {
        // Each frame, pending OpenSalvageUI and InventoryChanged events are handed to the cached
        // callbacks under this controller's subscriber name.
        YagaBusSystem eventBus = Globals.Instance.Events;
        
        eventBus.ProcessPersistentEvents(YagaEvents.OpenSalvageUI, UniqueName, this.OnOpenSalvageUI_cb);
        eventBus.ProcessPersistentEvents(YagaEvents.InventoryChanged, UniqueName, this.OnInventoryChanged_cb);
    }
    
    private void OnOpenSalvageUI(YagaEventArgs eventArgs)
    {
        // Assumes the event carries OpenSalvageUIEventArgs; its Player supplies the
        // PlayerController and that object's InputData.
        OpenSalvageUIEventArgs args = eventArgs as OpenSalvageUIEventArgs;
        
        YagaEventsHelper.PostUISoundEvent(UISfx.RadialWheelOpen);

        // Tells the hammer UI to clean up before the salvage canvas is shown.
        Globals.Instance.Events.PostPersistentEvent(YagaEvents.CleanupHammerUI);

        // The previous effect is kept so OnClose can return to it.
        cachedPostProcEffect = Globals.Instance.PostProcEffects.TransitionTo(PostProcType.Regular);

        playerController = args.Player.GetComponent<PlayerController>();
        inputData = playerController.GetComponent<InputData>();
        // The prompts and navigation controllers under this object are bound to the opening player
        // before the table is reset with this controller as its delegate.
        UpdatePrompts(playerController);

        AllItemsTableManager.ResetMenu(playerController, this);
        
        Canvas.gameObject.SetActive(true);
        UpdateUIState();
        RefreshDataIfNeeded();
    }
    
    /// <summary>
    /// Only marks the table stale; the rebuild happens the next time RefreshDataIfNeeded runs,
    /// which is while the screen opens.
    /// </summary>
    private void OnInventoryChanged(YagaEventArgs eventArgs)
    {
        this.inventoryChanged = true;
    }
    
    /// <summary>
    /// Closing restores the cached post-process effect, posts HideHammerUI with the player, hides
    /// the canvas, posts HideSalvageUI marked as canceled by the user, and only then grants
    /// everything Breakdown queued.
    /// </summary>
    private void OnClose(ControllerAwarePrompt sender)
    {
        YagaEventsHelper.PostUISoundEvent(UISfx.RadialWheelOpen);

        Globals.Instance.Events.PostPersistentEvent(YagaEvents.HideHammerUI, new UIRequestedEventArgs(){ PlayerController = playerController });
        Globals.Instance.PostProcEffects.TransitionTo(cachedPostProcEffect);
        
        Canvas.gameObject.SetActive(false);
        Globals.Instance.Events.PostPersistentEvent(YagaEvents.HideSalvageUI, new HideSalvageUIEventArgs(){ CanceledByUser = true });
        
        GiveSalvagedItems();
    }

    private void OnSalvage(ControllerAwarePrompt sender)
    {
        ShowBreakdownConfirmation();
    }

    private void OnDetails(ControllerAwarePrompt sender)
    {
        ShowDetailsScreen();
    }
    
    /// <summary>
    /// Parameterless entry points that forward to the prompt handlers with a null sender, which
    /// none of those handlers reads.
    /// </summary>
    public void OnSalvageClicked()
    {
        OnSalvage(null);
    }

    public void OnDetailsClicked()
    {
        OnDetails(null);
    }

    public void OnCloseClicked()
    {
        OnClose(null);
    }
    
    /// <summary>
    /// Enhancement, magic item, ore and talisman cells, and hammer or tool clicks, have no effect
    /// on this screen; the crafting queries below answer false.
    /// </summary>
    public override void EnhancementCellClicked(string enhancementID)
    {
    }

    public override void EnhancementCellSelected(UINavigationElementInventoryItem cell)
    {
    }

    public override bool EnhancementIsAvailableForWeapon(string enhancementID)
    {
        return false;
    }

    public override bool EnhancementIsEquipedInCrafting(string enhancementID)
    {
        return false;
    }

    public override void HammerCellClicked(Weapon hammer)
    {
    }

    public override void MagicItemCellClicked(string magicItemID)
    {
    }

    public override void MagicItemCellSelected(UINavigationElementInventoryItem cell)
    {
    }

    public override void OreCellClicked(string oreID)
    {
    }

    public override void OreCellSelected(UINavigationElementInventoryItem cell)
    {
    }

    public override bool OreIsEquipedInCrafting(string oreID)
    {
        return false;
    }

    /// <summary>
    /// Clears the selection so Breakdown has no cell to act on, empties the description panel and
    /// hides the salvage and details prompts.
    /// </summary>
    public override void PlaceholderCellSelected()
    {
        CurrentSelectedWeapon = null;
        currentSelectedCell = null;
        //Remove enhancement slots
        foreach (Transform t in SelectedItemEnhancementsContainer.transform)
        {
            // Object.Destroy removes the children only after the current frame's update, so the
            // loop walks an unchanged child list.
            Destroy(t.gameObject);
        }
        ItemThumbnail.enabled = false;
        SelectedItemNameText.text = string.Empty;
        SelectedItemDescriptionText.text = string.Empty;
        SelectedItemTypeText.text = string.Empty;

        CurrentSelectionID = string.Empty;

        SalvagePrompt.gameObject.SetActive(false);
        DetailsPrompt.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every non-weapon item is accepted.
    /// </summary>
    public override bool ShouldAddItem(Item itemToBeAdded)
    {
        return true;
    }

    public override bool ShouldAddWeapon(Weapon weaponToBeAdded)
    {
        return weaponToBeAdded.Data.OreId != "ore_none"; // Only show items that can actually be salvaged.
    }

    public override void TalismanCellClicked(string talismanID)
    {
    }

    public override void TalismanCellSelected(UINavigationElementInventoryItem cell)
    {
    }

    public override void ToolCellClicked(Weapon tool)
    {
    }

    /// <summary>
    /// Stores the cell and its weapon for Breakdown, the details screen and MouseExit, shows both
    /// prompts and fills the panel; ToolCellSelected repeats these steps for tools.
    /// </summary>
    public override void HammerCellSelected(UINavigationElementInventoryItem cell)
    {
        currentSelectedCell = cell;
        CurrentSelectedWeapon = cell.Weapon;
        SalvagePrompt.gameObject.SetActive(true);
        DetailsPrompt.gameObject.SetActive(true);
        UpdateWeaponDescription(cell.Weapon);
        UpdateSelectedItemType(cell.Weapon);
        CurrentSelectionID = cell.ItemID;
    }

    public override void ToolCellSelected(UINavigationElementInventoryItem cell)
    {
        currentSelectedCell = cell;
        CurrentSelectedWeapon = cell.Weapon;
        SalvagePrompt.gameObject.SetActive(true);
        DetailsPrompt.gameObject.SetActive(true);
        UpdateWeaponDescription(cell.Weapon);
        UpdateSelectedItemType(cell.Weapon);
        CurrentSelectionID = cell.ItemID;
    }

    /// <summary>
    /// A hover only previews the weapon in the panel; the selection and CurrentSelectionID stay
    /// unchanged, so MouseExit can fall back to the selected weapon.
    /// </summary>
    public override void MouseEntered(UINavigationElementInventoryItem cell)
    {
        UpdateWeaponDescription(cell.Weapon);
        UpdateSelectedItemType(cell.Weapon);
    }

    public override void MouseExit(UINavigationElementInventoryItem cell)
    {
        // With no selected weapon, the panel and prompts are cleared as for a placeholder cell.
        if (CurrentSelectedWeapon != null)
        {
            UpdateWeaponDescription(CurrentSelectedWeapon);
            UpdateSelectedItemType(CurrentSelectedWeapon);
        }
        else
        {
            PlaceholderCellSelected();
        }
    }

    /// <summary>
    /// Reverses ShowBreakdownConfirmation: hides the menu and re-enables the prompts and table
    /// navigation that were disabled while it was open.
    /// </summary>
    public void HideBreakdownConfirmation()
    {
        BreakdownConfirmationManager.gameObject.SetActive(false);
        SetActiveStateForPrompts(true);
        SetActiveStateForNavigationControllers(true);
    }

    public void ShowBreakdownConfirmation()
    {
        // ResetMenu runs before the menu is activated; prompts and navigation are then disabled so
        // input does not reach the table behind it.
        BreakdownConfirmationManager.ResetMenu(this.playerController, this);
        BreakdownConfirmationManager.gameObject.SetActive(true);
        SetActiveStateForPrompts(false);
        SetActiveStateForNavigationControllers(false);
    }

    /// <summary>
    /// Salvages the selected cell's weapon: each forged enhancement is rolled on its own, the
    /// weapon's ore is always queued, and the weapon leaves the inventory immediately while the
    /// queued ids wait for OnClose.
    /// </summary>
    public void Breakdown()
    {
        if (currentSelectedCell == null) return;
        foreach (string enhancementId in currentSelectedCell.Weapon.Data.ForgedEnhancements)
        {
            // The flags are checked in order level 1, 2, 3, and each one present overwrites the
            // chance, so the highest upgrade wins. For example, with "anvil_upgrade_salvage_1" and
            // "anvil_upgrade_salvage_2" set, each enhancement has a 20 percent roll.
            float chance = 0.0f;
            if (YagaGame.CurrentGame.WorldFlags.HasFlag("anvil_upgrade_salvage_1"))
            {
                chance = SalvageChanceLevel1;
            }
            if (YagaGame.CurrentGame.WorldFlags.HasFlag("anvil_upgrade_salvage_2"))
            {
                chance = SalvageChanceLevel2;
            }
            if (YagaGame.CurrentGame.WorldFlags.HasFlag("anvil_upgrade_salvage_3"))
            {
                chance = SalvageChanceLevel3;
            }

            Item item = Globals.Content.Items.GetById(enhancementId);
            // The roll happens only when the item exists and can be recovered. For example, three
            // forged enhancements with the level 3 flag set get three separate 35 percent rolls,
            // so zero to three ids are queued.
            if (item && item.CanBeRecovered && MathHelpers.Chance100(chance))
            {
                itemsToBeRecovered.Add(enhancementId);
            }
        }
        // Queued even when no enhancement survives; salvaging two weapons with the same ore queues
        // that ore twice, and it is later posted twice.
        itemsToBeRecovered.Add(currentSelectedCell.Weapon.Data.OreId);

        // Only hammer and tool cells are removed from the inventory; any other represented type
        // leaves it unchanged.
        switch (currentSelectedCell.RepresentedItemType)
        {
            case ItemType.ItemTypeHammer:
                YagaGame.CurrentGame.Player.Inventory.RemoveHammer(currentSelectedCell.Weapon.Data.UniqueId, this.playerController.Entity);
                break;
            case ItemType.ItemTypeTool:
                YagaGame.CurrentGame.Player.Inventory.RemoveTool(currentSelectedCell.Weapon.Data.UniqueId, this.playerController.Entity);
                break;
        }
        
        // The navigation list is emptied before the table is repopulated, then the current element
        // is selected so the panel and prompts follow the new selection.
        this.AllItemsNavigationController.UIElements.Clear();
        this.AllItemsTableManager.PopulateInventoryTable();
        this.AllItemsNavigationController.GetCurrentElement().Selected();
    }

    public void HideDetailsScreen()
    {
        WeaponDetailsMenuManager.gameObject.SetActive(false);
        SetActiveStateForPrompts(true);
        SetActiveStateForNavigationControllers(true);
    }

    public void ShowDetailsScreen()
    {
        // The menu is activated before ResetMenu hands it the selected weapon and player; prompts
        // and navigation stay disabled until HideDetailsScreen.
        WeaponDetailsMenuManager.gameObject.SetActive(true);
        WeaponDetailsMenuManager.ResetMenu(this, CurrentSelectedWeapon, this.playerController);
        SetActiveStateForPrompts(false);
        SetActiveStateForNavigationControllers(false);
    }
    
    public void ConfirmBreakdown()
    {
        // Breakdown runs before the menu is hidden, so the table is rebuilt while navigation is
        // still disabled.
        Breakdown();
        HideBreakdownConfirmation();
    }

    public void CancelBreakdown()
    {
        HideBreakdownConfirmation();
    }
    
    /// <summary>
    /// Posts one ItemReceived event per queued id for the player's entity, in queue order, then
    /// empties the queue so a later close cannot grant the same ids again.
    /// </summary>
    private void GiveSalvagedItems()
    {
        foreach (string uniqueId in itemsToBeRecovered)
        {
            Globals.Instance.Events.PostPersistentEvent(YagaEvents.ItemReceived, new ItemReceivedEventArgs
            {
                EntityId = playerController.EntityId,
                ItemId = uniqueId,
            });
        }
        itemsToBeRecovered.Clear();
    }

    /// <summary>
    /// Toggles the prompt components' enabled flags rather than their GameObjects, unlike the
    /// selection handlers, which show or hide the objects.
    /// </summary>
    private void SetActiveStateForPrompts(bool isActive)
    {
        InventoryClosePrompt.enabled = isActive;
        SalvagePrompt.enabled = isActive;
        DetailsPrompt.enabled = isActive;
    }

    private void SetActiveStateForNavigationControllers(bool isActive)
    {
        AllItemsNavigationController.enabled = isActive;
    }

    /// <summary>
    /// Rebuilds the slot row: the old cells are destroyed, then one cell per weapon slot is
    /// instantiated, and its "thumbnail" child shows the forged enhancement at the same index. For
    /// example, three slots and one forged enhancement give one filled cell and two left as
    /// instantiated.
    /// </summary>
    private void UpdateWeaponEnhancementSlots(Transform container, Weapon weapon)
    {
        foreach (Transform t in container.transform)
        {
            Destroy(t.gameObject);
        }

        for (int i = 0; i < weapon.Definition.NumberOfSlots; i++)
        {
            GameObject cell = Instantiate(ItemEnhancementCell);
            
            Image thumbnail = cell.transform.Find("thumbnail").GetComponent<Image>();
            
            if (i < weapon.Data.ForgedEnhancements.Count)
            {
                Item item = Globals.Content.Items.GetById(weapon.Data.ForgedEnhancements[i]);
                // An id with no item in the content items leaves that cell's thumbnail as
                // instantiated.
                if (item != null)
                {
                    thumbnail.gameObject.SetActive(true);
                    thumbnail.sprite = item.UISprite;
                }
            }
            
            // Passing false keeps the cell's local position, rotation and scale instead of
            // preserving its world transform.
            cell.transform.SetParent(container, false);
        }
    }

    private void UpdateSelectedItemType(Weapon weapon)
    {
        // Only Primary and Secondary set the text; any other weapon type keeps what
        // UpdateWeaponDescription wrote.
        switch (weapon.Definition.WeaponType)
        {
            case WeaponType.Primary:
                SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Hammer");
                break;
            case WeaponType.Secondary:
                SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Tool");
                break;
        }
    }

    private void UpdateUIState()
    {
        AllItemsTableManager.gameObject.SetActive(true);
        AllItemsTableManager.DisableAutoScolling();

        this.RefreshDataIfNeeded();
    }

    private void UpdateWeaponDescription(Weapon weapon)
    {
        ItemThumbnail.enabled = true;
        ItemThumbnail.sprite = weapon.UISprite;
        SelectedItemNameText.text = weapon.DisplayName;
        
        // Descriptions are currently hidden.
        SelectedItemDescriptionText.gameObject.SetActive(false);

        // Any non-Primary weapon is labelled as a tool here; the selection handlers then call
        // UpdateSelectedItemType, which writes the label again for the two known types.
        if (weapon.Definition.WeaponType == WeaponType.Primary)
        {
            SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Hammer");
        }
        else
        {
            SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Tool");
        }

        UpdateWeaponEnhancementSlots(SelectedItemEnhancementsContainer.transform, weapon);
    }
    
    private void RefreshDataIfNeeded()
    {
        // Rebuilds the table through ResetMenu at most once per stale mark, clearing the flag
        // first.
        if (this.inventoryChanged)
        {
            this.inventoryChanged = false;
            this.AllItemsTableManager.ResetMenu(this.playerController, this);
        }
    }
    
    private void UpdatePrompts(PlayerController playerController)
    {
        // The three prompts are set explicitly, then every ControllerAwarePrompt under this
        // object, inactive ones included, gets the same player, and the navigation controllers
        // follow.
        this.InventoryClosePrompt.SetPlayerController(playerController);
        this.SalvagePrompt.SetPlayerController(playerController);
        this.DetailsPrompt.SetPlayerController(playerController);

        var prompts = GetComponentsInChildren<ControllerAwarePrompt>(true);
        if (prompts == null) return;

        foreach (var prompt in prompts)
        {
            prompt.SetPlayerController(playerController);
        }
        
        this.UpdateNavigationControllers(playerController);
    }

    protected void UpdateNavigationControllers(PlayerController controller)
    {
        // Passes the player to every UINavigationController under this object, including inactive
        // ones.
        var navigationControllers = this.GetComponentsInChildren<UINavigationController>(true);
        if (navigationControllers == null) return;

        foreach (var navigationController in navigationControllers)
        {
            navigationController.UpdatePlayerController(controller);
        }
    }
}

/*
 * Builds and drives a scrollable grid of inventory cells for a Unity menu. The cells are laid out
 * under the base class's table RectTransform and registered with a navigation controller.
 * ResetMenu takes the player and a delegate, then PopulateInventoryTable creates cells for the
 * categories chosen by InventoryType and pads the grid with placeholder cells. Cell events are
 * routed back through this class, which tracks the selected cell and ID and forwards each event to
 * the delegate. Each frame, Update runs the table layout and auto-scroll and polls the event
 * system for inventory changes, which rebuild the grid. LateUpdate then applies any pending scroll
 * reset and the scroll wheel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System.Linq;
using yaga.code.engine;
using yaga.code.engine.collision;
using yaga.code.engine.geom;
using yaga.code.game;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using yaga.code.game.environs;
using yaga.code.game.content;
using yaga.code.game.user_data;
using yaga.code.game.items;
using yaga.code.game.events.impl;
using yaga.code.game.events;
using DG.Tweening;
using yaga.code.engine.entities;
using yaga.code.engine.systems;
using yaga.code.game.narration;
using yaga.code.game.language;


/// <summary>
/// Relies on inherited members (TableScrollRect, TableSlider, TableRectTransform, SliderIsMoved,
/// currentCellRectTransform) for scrolling, and on DelegateManager to decide which items appear and
/// how clicks and selections are handled.
/// </summary>
public class InventoryTableViewManager : TableViewManager
{
    [Header("Navigation Controllers")]
    public UIInventoryNavigationController ItemsNavigationController;
    [Header("Table Cells")]
    public GameObject InventoryCell;

    [HideInInspector]
    public InventoryDelegate DelegateManager;

    /// <summary>
    /// Key passed to the event system alongside OnInventoryChanged when polling persistent events
    /// each frame.
    /// </summary>
    private const string UniqueName = "inventory_table_manager";

    /// <summary>
    /// Passed unchanged to ProcessPersistentEvents; this class does not interpret the value itself.
    /// </summary>
    private const uint FRAME_DELAY_INVENTORY_CHANGED = 1201;

    private PlayerController playerController;
    /// <summary>
    /// Set by ResetMenu and consumed once in LateUpdate, which snaps the table back to the top.
    /// </summary>
    private bool resetTablePosition;
    /// <summary>
    /// Previously selected cell, kept so UpdateCell can deselect it when another cell is selected.
    /// </summary>
    private UINavigationElement lastSelectedCell;
    /// <summary>
    /// Every cell AddCell created since the last clear, placeholders included;
    /// UpdateCellsWithEquipState walks this list.
    /// </summary>
    private List<UINavigationElementInventoryItem> allCells;
    /// <summary>
    /// Multiplied by elapsed UI time in BringCellInView, so at 3.0 and a 0.016 s frame the
    /// normalized position moves 0.048 per frame.
    /// </summary>
    public float AutoScrollSpeed = 3.0f;
    public float ScrollSpeed = 1.0f;

    /// <summary>
    /// Chooses which item categories PopulateInventoryTable builds, and in what order.
    /// </summary>
    public InventoryMode InventoryType = InventoryMode.InventoryModeTools;

    [HideInInspector]
    public string CurrentSelectionID = string.Empty;

    /// <summary>
    /// Runs every frame from Update; BringCellInView changes the scroll position before the two
    /// later base-class steps run in the same frame.
    /// </summary>
    protected override void UpdateTableView()
    {
        HideSliderIfNotEnoughContent();

        BringCellInView();

        ContainScroolViewInTableView();

        UpdateSliderPositionDependingOnContentSize();
    }

    /// <summary>
    /// Full rebuild entry point; the delegate must be supplied here because every AddXCells method
    /// queries it.
    /// </summary>
    public void ResetMenu(PlayerController playerController, InventoryDelegate delegateController)
    {
        this.playerController = playerController;
        this.DelegateManager = delegateController;

        // allCells must exist before PopulateInventoryTable, since AddCell appends to it.
        if (allCells != null)
            allCells.Clear();
        else
            allCells = new List<UINavigationElementInventoryItem>();

        InitializeTable();

        ItemsNavigationController.ResetNavigationController();

        PopulateInventoryTable();
        // Selecting happens after population because the navigation list is only filled there;
        // placeholder padding keeps the list non-empty whenever the grid has at least one slot per
        // screen.
        ItemsNavigationController.GetCurrentElement().Selected();

        // Set after the first selection so the table starts with auto-scrolling off and stays at
        // the top; a later cell selection sets it back to false through UpdateCell.
        this.SliderIsMoved = true;
        resetTablePosition = true;
    }

    /// <summary>
    /// Refreshes equip markers without rebuilding the grid; ores, enhancements and placeholders
    /// match no case, so they keep the state they were given at creation.
    /// </summary>
    public void UpdateCellsWithEquipState()
    {
        foreach (UINavigationElementInventoryItem cell in allCells)
        {
            switch (cell.RepresentedItemType)
            {
                case ItemType.ItemTypeHammer:
                {
                    // Hammers and tools are compared by their Data rather than by reference, so
                    // every cell sharing the equipped hammer's data shows as equipped.
                    if (YagaGame.CurrentGame.Player.Inventory.EquippedHammer != null)
                        cell.UpdateEquipedState(cell.Weapon.Data.Equals(YagaGame.CurrentGame.Player.Inventory.EquippedHammer.Data));
                    else
                        cell.UpdateEquipedState(false);
                    break;
                }
                case ItemType.ItemTypeTool:
                {
                    if (YagaGame.CurrentGame.Player.Inventory.EquippedTool != null)
                        cell.UpdateEquipedState(cell.Weapon.Data.Equals(YagaGame.CurrentGame.Player.Inventory.EquippedTool.Data));
                    else
                        cell.UpdateEquipedState(false);
                    break;
                }
                case ItemType.ItemTypeMagicItem:
                {
                    // Magic items are equipped by ID, so at most the cells with that exact ItemID
                    // are marked.
                    cell.UpdateEquipedState(cell.ItemID == YagaGame.CurrentGame.Player.Inventory.EquippedMagicItem);
                    break;
                }
                case ItemType.ItemTypeTalisman:
                {
                    cell.UpdateEquipedState(YagaGame.CurrentGame.Player.Inventory.TalismanIsEquiped(cell.ItemID));
                    break;
                }
            }
        }
    }

    void Update()
    {
        UpdateTableView();

        // The event system decides whether OnInventoryChanged runs this frame; this call only
        // supplies the key, the value and the callback.
        Globals.Instance.Events.ProcessPersistentEvents(FRAME_DELAY_INVENTORY_CHANGED, UniqueName, OnInventoryChanged);
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the reset to the top overrides any auto-scroll
    /// applied earlier in the same frame.
    /// </summary>
    void LateUpdate()
    {
        if (resetTablePosition)
        {
            resetTablePosition = false;
            // Scroll rect and slider are both set to 1.0, the top in Unity's normalized vertical
            // scale, so they stay in step.
            TableScrollRect.verticalNormalizedPosition = 1.0f;
            TableSlider.value = 1.0f;
        }

        ScrollWheelUpdate();
    }

    /// <summary>
    /// Does not clear the navigation list or allCells; OnInventoryChanged clears both before
    /// calling this.
    /// </summary>
    public void PopulateInventoryTable()
    {
        foreach (Transform child in TableRectTransform)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old children are still
            // present while new cells are added below.
            GameObject.Destroy(child.gameObject);
        }

        // Category order here becomes the on-screen order of cells, for example hammers first and
        // enhancements last in InventoryModeAllItems.
        switch (InventoryType)
        {
            case InventoryMode.InventoryModeHammers:
                {
                    AddHammersCells();
                    break;
                }
            case InventoryMode.InventoryModeTools:
                {
                    AddToolsCells();
                    break;
                }
            case InventoryMode.InventoryModeMagicItems:
                {
                    AddMagicItemsCells();
                    break;
                }
            case InventoryMode.InventoryModeTalismans:
                {
                    AddTalismansCells();
                    break;
                }
            case InventoryMode.InventoryModeEnhancement:
                {
                    AddEnhancementsCells();
                    break;
                }
            case InventoryMode.InventoryModeOre:
                {
                    AddOreCells();
                    break;
                }
            case InventoryMode.InventoryModeCrafting:
                {
                    AddOreCells();
                    AddEnhancementsCells();
                    break;
                }
            case InventoryMode.InventoryModeAllGiftItems:
                {
                    AddMagicItemsCells();
                    AddTalismansCells();
                    AddOreCells();
                    AddEnhancementsCells();
                    break;
                }
            case InventoryMode.InventoryModeAllItems:
                {
                    AddHammersCells();
                    AddToolsCells();
                    AddMagicItemsCells();
                    AddTalismansCells();
                    AddOreCells();
                    AddEnhancementsCells();
                    break;
                }
            case InventoryMode.InventoryModeSalvageItems:
                {
                    AddHammersCells();
                    AddToolsCells();
                    break;
                }
        }

        // Placeholders are always appended after real items, so they fill the tail of the grid.
        AddPlaceholderCells();
    }

    /// <summary>
    /// Linear search over the navigation list; returns the first cell with a matching ItemID, or
    /// null when none matches.
    /// </summary>
    private UINavigationElementInventoryItem GetExistingCellForItemID(string itemID)
	{
		foreach (UINavigationElementInventoryItem cell in ItemsNavigationController.UIElements)
		{
			if (cell.ItemID == itemID)
				return cell;
		}

		return null;
	}

    /// <summary>
    /// Called with no arguments for placeholders, which then get no sprite and keep the prefab's
    /// ItemID.
    /// </summary>
    private UINavigationElementInventoryItem AddCell(Sprite thumbnail = null, string itemID = null)
    {
        GameObject newCell = GameObject.Instantiate(InventoryCell);
        UINavigationElementInventoryItem cell = newCell.GetComponent<UINavigationElementInventoryItem>();

        // thumbnial
        cell.Foreground.enabled = false;
        // The foreground is disabled first so a cell without a thumbnail shows nothing instead of
        // the prefab's default sprite.
        if (thumbnail != null)
        {
            cell.Foreground.enabled = true;
            cell.Foreground.sprite = thumbnail;
        }

        // item id
        if (itemID != null)
            cell.ItemID = itemID;

        // parent
        cell.transform.SetParent(TableRectTransform, false);

        // add to navigation group
        ItemsNavigationController.UIElements.Add(cell);

        // cache subset of all cells created
        allCells.Add(cell);

        // The cell is already parented and registered in both lists; callers only attach handlers
        // and set the item state.
        return cell;
    }

    /// <summary>
    /// Enhancement cells show crafting state: "equipped" means in use by the delegate's crafting
    /// selection, and availability is decided per weapon by the delegate.
    /// </summary>
    private void AddEnhancementsCells()
    {
        // Lists the inventory's enhancement entries; each is resolved to full item data through
        // the content catalog by its ID.
        ReadOnlyCollection<Inventory.InventoryItemInfo> itemInfos = (YagaGame.CurrentGame.Player.Inventory.GetInventoryItems(Globals.Content, Item.ItemType.Enhancement));
        
        foreach (Inventory.InventoryItemInfo itemInfo in itemInfos)
        {
            Item enhancement = Globals.Content.Items.GetById(itemInfo.ItemId);

            // The delegate filters items per screen, so a category can produce zero cells.
            if (!DelegateManager.ShouldAddItem(enhancement))
                continue;

            UINavigationElementInventoryItem cell = AddCell(enhancement.UISprite, enhancement.Id);
            cell.OnCellSelected += EnhancementCellSelected;
            cell.OnCellDeselected += CellDeselected;
            cell.OnCellClicked += EnhancementCellClicked;
            cell.OnCellMouseEntered += MouseEntered;
            cell.OnCellMouseExit += MouseExit;
            cell.RepresentedItemType = ItemType.ItemTypeEnhancements;
            // Weapon stays null for non-weapon cells; only hammer and tool click handlers read it.
            cell.Weapon = null;
            cell.SetItemCount(YagaGame.CurrentGame.Player.Inventory.GetItemCount(itemInfo.ItemId));
            cell.UpdateEquipedState(DelegateManager.EnhancementIsEquipedInCrafting(itemInfo.ItemId));
            cell.UpdateAvailableState(DelegateManager.EnhancementIsAvailableForWeapon(itemInfo.ItemId));

        }
    }

    /// <summary>
    /// Same pattern as enhancements, but without an availability state.
    /// </summary>
    private void AddOreCells()
    {
        ReadOnlyCollection<Inventory.InventoryItemInfo> itemInfos = (YagaGame.CurrentGame.Player.Inventory.GetInventoryItems(Globals.Content, Item.ItemType.Ore));
        
        foreach (Inventory.InventoryItemInfo itemInfo in itemInfos)
        {
            Item ore = Globals.Content.Items.GetById(itemInfo.ItemId);

            if (!DelegateManager.ShouldAddItem(ore))
                continue;

            UINavigationElementInventoryItem cell = AddCell(ore.UISprite, ore.Id);
            cell.OnCellSelected += OreCellSelected;
            cell.OnCellDeselected += CellDeselected;
            cell.OnCellClicked += OreCellClicked;
            cell.OnCellMouseEntered += MouseEntered;
            cell.OnCellMouseExit += MouseExit;
            cell.RepresentedItemType = ItemType.ItemTypeOres;
            cell.Weapon = null;
            cell.SetItemCount(YagaGame.CurrentGame.Player.Inventory.GetItemCount(itemInfo.ItemId));
            cell.UpdateEquipedState(DelegateManager.OreIsEquipedInCrafting(itemInfo.ItemId));
        }
    }

    /// <summary>
    /// Talisman cells also carry a quest-item flag taken from the "quest_item" tag.
    /// </summary>
    private void AddTalismansCells()
    {
        ReadOnlyCollection<Inventory.InventoryItemInfo> itemInfos = (YagaGame.CurrentGame.Player.Inventory.GetInventoryItems(Globals.Content, Item.ItemType.Talisman)); // all talismans

        foreach (Inventory.InventoryItemInfo itemInfo in itemInfos)
        {
            Item talisman = Globals.Content.Items.GetById(itemInfo.ItemId);

            if (!DelegateManager.ShouldAddItem(talisman))
                continue;

            UINavigationElementInventoryItem cell = AddCell(talisman.UISprite, talisman.Id);
			cell.SetItemCount(YagaGame.CurrentGame.Player.Inventory.GetItemCount(itemInfo.ItemId));
            cell.OnCellSelected += TalismanCellSelected;
            cell.OnCellDeselected += CellDeselected;
            cell.OnCellClicked += TalismanCellClicked;
            cell.OnCellMouseEntered += MouseEntered;
            cell.OnCellMouseExit += MouseExit;
            cell.RepresentedItemType = ItemType.ItemTypeTalisman;
            cell.Weapon = null;
            cell.SetItemCount(YagaGame.CurrentGame.Player.Inventory.GetItemCount(itemInfo.ItemId));
            // Talisman equipment is checked through the inventory by ID, matching the check in
            // UpdateCellsWithEquipState.
            cell.UpdateEquipedState(YagaGame.CurrentGame.Player.Inventory.TalismanIsEquiped(itemInfo.ItemId));
            cell.UpdateIsQuestItemState(talisman.Tags.HasTag("quest_item"));
        }
    }

    /// <summary>
    /// Magic item cells are marked equipped by comparing their ID with the inventory's single
    /// equipped magic item ID.
    /// </summary>
    private void AddMagicItemsCells()
    {
        ReadOnlyCollection<Inventory.InventoryItemInfo> itemInfos = (YagaGame.CurrentGame.Player.Inventory.GetInventoryItems(Globals.Content, Item.ItemType.Magic));
                
        foreach (Inventory.InventoryItemInfo itemInfo in itemInfos)
        {
            string obtainedMagicItemID = itemInfo.ItemId;
            Item magicItem = Globals.Content.Items.GetById(obtainedMagicItemID);

            if (!DelegateManager.ShouldAddItem(magicItem))
                continue;

            UINavigationElementInventoryItem cell = AddCell(magicItem.UISprite, magicItem.Id);
            cell.OnCellSelected += MagicItemCellSelected;
            cell.OnCellDeselected += CellDeselected;
            cell.OnCellClicked += MagicCellClicked;
            cell.OnCellMouseEntered += MouseEntered;
            cell.OnCellMouseExit += MouseExit;
            cell.RepresentedItemType = ItemType.ItemTypeMagicItem;
            cell.Weapon = null;
            cell.SetItemCount(YagaGame.CurrentGame.Player.Inventory.GetItemCount(magicItem.Id));
            cell.UpdateEquipedState(obtainedMagicItemID == YagaGame.CurrentGame.Player.Inventory.EquippedMagicItem);
            cell.UpdateIsQuestItemState(magicItem.Tags.HasTag("quest_item"));
        }
    }

    /// <summary>
    /// Tools come straight from the inventory as Weapon objects, are filtered through
    /// ShouldAddWeapon, and are counted by their Data.
    /// </summary>
    private void AddToolsCells()
    {
        Inventory inventory = YagaGame.CurrentGame.Player.Inventory;

        foreach (Weapon tool in inventory.Tools)
        {
            if (!DelegateManager.ShouldAddWeapon(tool))
                continue;

            UINavigationElementInventoryItem cell = AddCell(tool.UISprite, tool.Id);
            cell.OnCellSelected += ToolCellSelected;
            cell.OnCellDeselected += CellDeselected;
            cell.OnCellClicked += ToolCellClicked;
            cell.OnCellMouseEntered += MouseEntered;
            cell.OnCellMouseExit += MouseExit;
            cell.SetItemCount(YagaGame.CurrentGame.Player.Inventory.GetToolCount(tool.Data));
            // Stored so ToolCellClicked can pass the Weapon itself to the delegate rather than the
            // ID.
            cell.Weapon = tool;
            cell.RepresentedItemType = ItemType.ItemTypeTool;
            if (YagaGame.CurrentGame.Player.Inventory.EquippedTool != null)
                cell.UpdateEquipedState(tool.Data.Equals(YagaGame.CurrentGame.Player.Inventory.EquippedTool.Data));
            else
                cell.UpdateEquipedState(false);
        }
    }

    /// <summary>
    /// Mirrors AddToolsCells for hammers, using the hammer list, the hammer count and the equipped
    /// hammer.
    /// </summary>
    private void AddHammersCells()
    {
        Inventory inventory = YagaGame.CurrentGame.Player.Inventory;

        foreach (Weapon hammer in inventory.Hammers)
        {
            if (!DelegateManager.ShouldAddWeapon(hammer))
                continue;

            UINavigationElementInventoryItem cell = AddCell(hammer.UISprite, hammer.Id);
            cell.OnCellSelected += HammerCellSelected;
            cell.OnCellDeselected += CellDeselected;
            cell.OnCellClicked += HammerCellClicked;
            cell.OnCellMouseEntered += MouseEntered;
            cell.OnCellMouseExit += MouseExit;
            cell.SetItemCount(YagaGame.CurrentGame.Player.Inventory.GetHammerCount(hammer.Data));
            cell.Weapon = hammer;
            cell.RepresentedItemType = ItemType.ItemTypeHammer;
            if (YagaGame.CurrentGame.Player.Inventory.EquippedHammer != null)
                cell.UpdateEquipedState(hammer.Data.Equals(YagaGame.CurrentGame.Player.Inventory.EquippedHammer.Data));
            else
                cell.UpdateEquipedState(false);
        }
    }

    /// <summary>
    /// Pads the grid: with 5 items per line and 3 lines per screen (15 slots), 7 items get 8
    /// placeholders, 17 items get 3 (17 % 5 = 2, 5 - 2 = 3) to complete the row, and 15 items get
    /// none.
    /// </summary>
    private void AddPlaceholderCells()
    {
        int numberOfCells = ItemsNavigationController.NumberOfItemsPerLine * ItemsNavigationController.NumberOfLinesPerScreen;

        // some filler
        if (ItemsNavigationController.UIElements.Count < numberOfCells)
        {
            int numberOfEmptyCellsPerScreen = numberOfCells - ItemsNavigationController.UIElements.Count;
            for (int i = 0; i < numberOfEmptyCellsPerScreen; ++i)
            {
                UINavigationElementInventoryItem cell = AddCell();
                // Placeholders only get a selection handler, so clicks and mouse hover on them
                // reach no delegate method.
                cell.OnCellSelected += PlaceholderCellSelected;
                // The count text is blanked so empty slots show no number.
                cell.ItemCountText.text = string.Empty;
                cell.RepresentedItemType = ItemType.ItemTypePlaceholder;
            }
        }
        // if current index is not on the first cell of each line we need to create more cells in order to have the content width be the same in all
        else if (ItemsNavigationController.UIElements.Count % ItemsNavigationController.NumberOfItemsPerLine != 0)
        {
            int numberOfEmptyCells = ItemsNavigationController.NumberOfItemsPerLine - (ItemsNavigationController.UIElements.Count % ItemsNavigationController.NumberOfItemsPerLine);
            for (int i = 0; i < numberOfEmptyCells; ++i)
            {
                UINavigationElementInventoryItem cell = AddCell();
                cell.OnCellSelected += PlaceholderCellSelected;
                cell.ItemCountText.text = string.Empty;
                cell.RepresentedItemType = ItemType.ItemTypePlaceholder;
            }
        }
    }

    #region Callbacks

    /// <summary>
    /// Notifies the delegate first, then the base class's own hover handling.
    /// </summary>
    void MouseEntered(UINavigationElementInventoryItem cell)
    {
        DelegateManager.MouseEntered(cell);
        MouseEnter();
    }

    void MouseExit(UINavigationElementInventoryItem cell)
    {
        DelegateManager.MouseExit(cell);
        MouseExit();
    }

    void OreCellClicked(UINavigationElementInventoryItem cell, string oreID)
    {
        DelegateManager.OreCellClicked(oreID);
    }

    void EnhancementCellClicked(UINavigationElementInventoryItem cell, string enhancementID)
    {
        DelegateManager.EnhancementCellClicked(enhancementID);
    }

    /// <summary>
    /// Forwards the stored Weapon, not the ID string, because the delegate's hammer and tool
    /// handlers take a Weapon.
    /// </summary>
    void HammerCellClicked(UINavigationElementInventoryItem cell, string hammerID)
    {
        DelegateManager.HammerCellClicked(cell.Weapon);
    }

    void ToolCellClicked(UINavigationElementInventoryItem cell, string toolID)
    {
        DelegateManager.ToolCellClicked(cell.Weapon);
    }

    void MagicCellClicked(UINavigationElementInventoryItem cell, string magicItemID)
    {
        DelegateManager.MagicItemCellClicked(magicItemID);
    }

    void TalismanCellClicked(UINavigationElementInventoryItem cell, string talismanID)
    {
        DelegateManager.TalismanCellClicked(talismanID);
    }

    /// <summary>
    /// Every selection handler calls UpdateCell, then records the ID, then notifies the delegate,
    /// so the delegate already sees the new CurrentSelectionID.
    /// </summary>
    void OreCellSelected(UINavigationElementInventoryItem cell, string oreID)
    {
        UpdateCell(cell);
        CurrentSelectionID = oreID;
        DelegateManager.OreCellSelected(cell);
    }

    void EnhancementCellSelected(UINavigationElementInventoryItem cell, string enhancementID)
    {
        UpdateCell(cell);
        CurrentSelectionID = enhancementID;
        DelegateManager.EnhancementCellSelected(cell);
    }

    void HammerCellSelected(UINavigationElementInventoryItem cell, string hammerID)
    {
        UpdateCell(cell);
        CurrentSelectionID = hammerID;
        DelegateManager.HammerCellSelected(cell);
    }

    void ToolCellSelected(UINavigationElementInventoryItem cell, string toolID)
    {
        UpdateCell(cell);
        CurrentSelectionID = toolID;
        DelegateManager.ToolCellSelected(cell);
    }

    void MagicItemCellSelected(UINavigationElementInventoryItem cell, string magicItemID)
    {
        UpdateCell(cell);
        CurrentSelectionID = magicItemID;
        DelegateManager.MagicItemCellSelected(cell);
    }

    void TalismanCellSelected(UINavigationElementInventoryItem cell, string talismanID)
    {
        UpdateCell(cell);
        CurrentSelectionID = talismanID;
        DelegateManager.TalismanCellSelected(cell);
    }

    /// <summary>
    /// Clears the selection ID so an empty slot never reports an item, and tells the delegate
    /// through the placeholder path.
    /// </summary>
    void PlaceholderCellSelected(UINavigationElementInventoryItem cell, string id)
	{
		UpdateCell(cell);
        CurrentSelectionID = string.Empty;
        DelegateManager.PlaceholderCellSelected(); // hide preview
    }

    /// <summary>
    /// Deselection reuses the delegate's placeholder path, so losing focus and selecting an empty
    /// slot look the same to it.
    /// </summary>
    void CellDeselected(UINavigationElementInventoryItem cell, string id)
    {
        CurrentSelectionID = string.Empty;
        DelegateManager.PlaceholderCellSelected(); // hide preview
    }


    /// <summary>
    /// Unity's object truthiness is false for destroyed objects, so a cell destroyed by a rebuild
    /// is not deselected here.
    /// </summary>
    void UpdateCell(UINavigationElementInventoryItem cell)
    {
        // Reselecting the same cell does not deselect it.
        if (lastSelectedCell && lastSelectedCell != cell)
            lastSelectedCell.Deselected();

        // Re-enables auto-scrolling so BringCellInView follows the newly selected cell.
        SliderIsMoved = false;

        lastSelectedCell = cell;

        // update current cursor col/indexI
        ItemsNavigationController.UpdateNavigationIndexWithCell(cell);
    }

    /// <summary>
    /// Event callback; rebuilds the grid from the current inventory, then reselects whatever
    /// element the navigation controller now reports as current.
    /// </summary>
    public void OnInventoryChanged(YagaEventArgs eventArgs)
    {
		// The navigation list must be emptied before repopulating, or the placeholder count and
		// navigation would include cells that are being destroyed. The allCells cache is
		// cleared on this path as well, so it holds only the cells created below.
		ItemsNavigationController.UIElements.Clear();
		allCells.Clear();
		PopulateInventoryTable();
        // Called after repopulating so the delegate's preview matches a live cell instead of a
        // destroyed one.
        ItemsNavigationController.GetCurrentElement().Selected();
    }

    #endregion

    /// <summary>
    /// Deselects the navigation controller's current element.
    /// </summary>
    private void ClearSelection()
    {
        ItemsNavigationController.GetCurrentElement().Deselected();
    }


    /// <summary>
    /// Moves the scroll one step per frame toward the current cell until its top and bottom are
    /// inside the visible band, using fractions of table height clamped to 0..1.
    /// </summary>
    public void BringCellInView()
    {
        // With no cells there is no current element to measure.
        if (ItemsNavigationController.UIElements.Count == 0)
            return;

        if (ItemsNavigationController.GetCurrentElement() && !SliderIsMoved)
        {
            currentCellRectTransform = ItemsNavigationController.GetCurrentElement().GetComponent<RectTransform>();

            // Example: table height 1000, cell at y -800 with height 100 gives a cell span of 0.8
            // to 0.9.
            float cellRelativeMinY = Mathf.Clamp(Mathf.Abs(currentCellRectTransform.anchoredPosition.y) / TableRectTransform.rect.height, 0.0f, 1.0f);
            float cellRelativeMaxY = Mathf.Clamp((Mathf.Abs(currentCellRectTransform.anchoredPosition.y) + currentCellRectTransform.rect.height) / TableRectTransform.rect.height, 0, 1.0f);
            // Continuing the example: offsetMax.y of 300 and |offsetMin.y| of 400 give a visible
            // band from 0.3 to 0.6.
            float visibleMinYRelativeToTable = Mathf.Clamp(Mathf.Abs(TableRectTransform.offsetMax.y) / Mathf.Abs(TableRectTransform.rect.height), 0, 1.0f);
            float visibleMaxYRelativeToTable = Mathf.Clamp((TableRectTransform.rect.height - Mathf.Abs(TableRectTransform.offsetMin.y)) / Mathf.Abs(TableRectTransform.rect.height), 0, 1.0f);

            // A cell above the band raises verticalNormalizedPosition, which scrolls toward the
            // top.
            if (cellRelativeMinY < visibleMinYRelativeToTable)
            {
                TableScrollRect.verticalNormalizedPosition += AutoScrollSpeed * YagaTime.GetElapsedUITime();
            }
            else if (cellRelativeMaxY > visibleMaxYRelativeToTable)
            {
                TableScrollRect.verticalNormalizedPosition -= AutoScrollSpeed * YagaTime.GetElapsedUITime();
            }
        }
    }

    /// <summary>
    /// Stops BringCellInView from fighting manual scrolling until the next cell selection sets
    /// SliderIsMoved back to false.
    /// </summary>
    public void DisableAutoScolling()
    {
        SliderIsMoved = true;
    }
}

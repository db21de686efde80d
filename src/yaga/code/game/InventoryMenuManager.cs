/*
 * Runs the inventory menu. One active tab (InventoryType) decides which table view and navigation
 * controller are shown. As the tables' InventoryDelegate, the class gets cell selection and click
 * callbacks and turns Equip, Unequip and Details prompt actions into calls on the player's
 * inventory. After an equip change it redraws the selected-item panel, the equipped-item panel,
 * the gear and talisman thumbnails and the avatar with its hammer trail effect.
 * currentSelectedCell is the state most actions read, so a selection callback must run before they
 * act. Call UpdatePlayerController before ResetMenu; each frame, Update polls persistent events
 * that also refresh the equipment display.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.game.behaviours;
using yaga.code.game.enums;
using yaga.code.game.items;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.ui;
using yaga.code.game.user_data;
using yaga.code.game.utils;
using yaga.code.engine;
using yaga.code.game;
using TMPro;
using UnityTemplateProjects;
using yaga.code.engine.systems;

namespace yaga.code.game
{
/// <summary>
/// Acts as the InventoryDelegate for all six table views and passes itself to the weapon details
/// menu as its DetailsScreenDelegate. The overrides below are how the tables report selections and
/// clicks and ask what to show.
/// </summary>
public class InventoryMenuManager : InventoryDelegate, DetailsScreenDelegate
{
  [Header("Table Managers")]
  public InventoryTableViewManager AllItemsTableManager;
  public InventoryTableViewManager HammersTableManager;
  public InventoryTableViewManager ToolsTableManager;
  public InventoryTableViewManager MagicItemTableManager;
  public InventoryTableViewManager TalismansTableManager;
  public InventoryTableViewManager CraftingItemTableManager;
  [Header("Nav Prompts")]
  public ControllerAwarePrompt InventoryLeftTabPrompt;
  public ControllerAwarePrompt InventoryRightTabPrompt;
  [Header("Action Prompts")]
  public ControllerAwarePrompt EquipActionPrompt;
  public ControllerAwarePrompt UnequipActionPrompt;
  public ControllerAwarePrompt DetailsActionPrompt;
  public ControllerAwarePrompt CloseActionPrompt;
  [Header("Tabs")]
   public Image AllItemsTab;
   public Image HammersTab;
   public Image ToolsTab;
   public Image MagicItemsTab;
   public Image TalismansTab;
   public Image CraftingTab;
  [Header("Tab Selection Indicators")]
  public Sprite SelectedAllItemsTabSprite;
  public Sprite UnselectedAllItemsTabSprite;
  public Sprite SelectedHammersTabSprite;
  public Sprite UnselectedHammersTabSprite;
  public Sprite SelectedToolsTabSprite;
  public Sprite UnselectedToolsTabSprite;
  public Sprite UnselectedMagicItemsTabSprite;
  public Sprite SelectedMagicItemsTabSprite;
  public Sprite UnselectedTalismansTabSprite;
  public Sprite SelectedTalismansTabSprite;
  public Sprite UnselectedCraftingTabSprite;
  public Sprite SelectedCraftingTabSprite;
  [Header("Current selection")]
  public Image SelectedItemThumbnail;
  public TextMeshProUGUI SelectedItemNameText;
  public TextMeshProUGUI SelectedItemValueText;
  public TextMeshProUGUI SelectedItemTypeText;
  public TextMeshProUGUI SelectedItemDescriptionText;
  public TextMeshProUGUI SelectedText;
  public GameObject SelectedItemEnhancementsContainer;
  /// <summary>
  /// Prefab cloned once per weapon slot by UpdateWeaponEnhancementSlots. It must have a child named
  /// "thumbnail" with an Image on it.
  /// </summary>
  public GameObject ItemEnhancementCell;
  public GameObject SelectedItemValue;

  [Header("Current equiped")]
  public Image EquipedItemThumbnail;
  public TextMeshProUGUI EquipedItemNameText;
  public TextMeshProUGUI EquipedItemTypeText;
  public TextMeshProUGUI EquipedItemDescriptionText;
  public TextMeshProUGUI EquipedText;
  public GameObject EquippedItemEnhancementsContainer;

  
  [Header("Current gear")]
  public Image EquipedHammerThumbnail;
  public Image EquipedToolThumbnail;
  public Image EquipedMagicItemThumbnail;

  [Header("Current Talismans")]
  public UINavigationElementInventoryItem FirstTalisman;
  public UINavigationElementInventoryItem SecondTalisman;
  public UINavigationElementInventoryItem ThirdTalisman;

    [Header("Navigation Controllers")]
    public UIInventoryNavigationController AllItemsNavigationController;
    public UIInventoryNavigationController HammersNavigationController;
    public UIInventoryNavigationController ToolsNavigationController;
    public UIInventoryNavigationController MagicItemsNavigationController;
    public UIInventoryNavigationController TalismansNavigationController;
    public UIInventoryNavigationController CraftingNavigationController;
    public UIInventoryNavigationController EquipTalismansNavigationController;
  [Header("Ivan Avatars")]
  public GameObject HammerHeadVFXRoot;
  public EquipmentUtility AvatarEquipment;

  [Header("Currency Count")]
  public TextMeshProUGUI CoinCount;
  public TextMeshProUGUI BodyPartCount;


  [Header("Focus indicators")]
  public Image HammerFocus;
  public Image MagicItemFocus;
  public Image ToolFocus;
  public Image TalismanFocus_1;
  public Image TalismanFocus_2;
  public Image TalismanFocus_3;

  public Sprite HighlightedHammerFocus;
  public Sprite DefaultHammerFocus;

  public Sprite HighlightedMagicItemFocus;
  public Sprite DefaultMagicItemFocus;

  public Sprite HighlightedToolFocus;
  public Sprite DefaultToolFocus;

  public Sprite HighlightedTalismanFocus;
  public Sprite DefaultTalismanFocus;

  [Header("Details Menu")]
  public WeaponDetailsMenuManager WeaponDetailsMenuManager;

  [Header("Char Screen Manager")]
  public CharacterScreenManager CharScreenManager;

  [Header("Breakdown Confirmation")]
  public BreakdownConfirmationManager BreakdownConfirmationManager;

  /// <summary>
  /// Key that identifies this listener when persistent events are processed in Update.
  /// </summary>
  private const string UniqueName = "inventory_menu_manager";

  /// <summary>
  /// The active tab. It starts on hammers, and ResetMenu sets it back to hammers.
  /// </summary>
  private InventoryMode InventoryType = InventoryMode.InventoryModeHammers;
  private PlayerController playerController;
  /// <summary>
  /// Weapon handed to the details screen. Only hammer and tool selection set it, so it keeps the
  /// last weapon selected even after another kind of cell is chosen.
  /// </summary>
  private Weapon CurrentSelectedWeapon;
  /// <summary>
  /// Trail object currently attached under HammerHeadVFXRoot, or null. AddHammerTrail and
  /// RemoveHammerTrail manage it.
  /// </summary>
  private GameObject hammerHeadVFX;
  /// <summary>
  /// Cell that Equip, Unequip and Drop act on. PlaceholderCellSelected sets it to null, and then
  /// Equip and Unequip return early.
  /// </summary>
  private UINavigationElementInventoryItem currentSelectedCell;

  /// <summary>
  /// Delegate created once in Start and reused in every Update. Passing the method group directly
  /// would build a new delegate on each call.
  /// </summary>
  private YagaBusSystem.FrameEventCallback UpdateCurrentEquipment_cb;
  /// <summary>
  /// Taken from the player controller in UpdatePlayerController. UpdateItemDescription falls back
  /// to a multiplier of 1 while it is null.
  /// </summary>
  private CharacterStats stats;

  void Start()
  {
    // The event callback must be built before the first Update runs, or the event processing calls
    // would get a null callback.
    UpdateCurrentEquipment_cb = UpdateCurrentEquipment;

    InventoryLeftTabPrompt.OnUserAction += ChangeTabToLeft;
    InventoryRightTabPrompt.OnUserAction += ChangeTabToRight;

    EquipActionPrompt.OnUserAction += OnEquip;
    UnequipActionPrompt.OnUserAction += OnUnequip;
    DetailsActionPrompt.OnUserAction += OnDetails;
  }

  /// <summary>
  /// Undoes each subscription made in Start, removing the same handlers from the same prompts.
  /// </summary>
  void Destroy()
  {
    InventoryLeftTabPrompt.OnUserAction -= ChangeTabToLeft;
    InventoryRightTabPrompt.OnUserAction -= ChangeTabToRight;

    EquipActionPrompt.OnUserAction -= OnEquip;
    UnequipActionPrompt.OnUserAction -= OnUnequip;
    DetailsActionPrompt.OnUserAction -= OnDetails;
  }

  void Update()
  {
    // All three event kinds lead to the same refresh of talismans, gear and avatar. Each is
    // processed under the same UniqueName key.
    Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.UpdateWeaponsDisplay, UniqueName, UpdateCurrentEquipment_cb);
    Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.UpdateItemsUIDisplay, UniqueName, UpdateCurrentEquipment_cb);
    Globals.Instance.Events.ProcessPersistentEvents(YagaEvents.MagicItemChanged, UniqueName, UpdateCurrentEquipment_cb);
  }

  public void ResetMenu()
  {
    // Every reset opens the menu on the hammers tab, whatever tab was open before.
    InventoryType = InventoryMode.InventoryModeHammers;

    // Prompts stay hidden until a selection handler decides which ones apply to the highlighted
    // cell.
    EquipActionPrompt.gameObject.SetActive(false);
    UnequipActionPrompt.gameObject.SetActive(false);
    DetailsActionPrompt.gameObject.SetActive(false);

    // Tables get whatever playerController was last set by UpdatePlayerController. It is null if
    // that was never called.
    AllItemsTableManager.ResetMenu(playerController, this);
    ToolsTableManager.ResetMenu(playerController, this);
    MagicItemTableManager.ResetMenu(playerController, this);
    TalismansTableManager.ResetMenu(playerController, this);
    CraftingItemTableManager.ResetMenu(playerController, this);
    HammersTableManager.ResetMenu(playerController, this);
    // Closing the details screen first unlocks the character screen and turns prompts and
    // navigation back on before the tab state is redrawn.
    HideDetailsScreen();
    UpdateUIState();
    UpdateAvatar();
  }

  public void UpdatePlayerController(PlayerController playerController)
  {
    this.playerController = playerController;
    // The stats component is cached here for the sell price multiplier used in
    // UpdateItemDescription.
    stats = playerController.GetComponent<CharacterStats>();

    UpdatePrompts(
      InventoryLeftTabPrompt.gameObject,
      InventoryRightTabPrompt.gameObject,
      EquipActionPrompt.gameObject,
      UnequipActionPrompt.gameObject,
      DetailsActionPrompt.gameObject
    );

    // Child navigation controllers, inactive ones included, get the new controller so that input
    // works on every tab.
    UpdateNavigationControllers(playerController);
  }

  /// <summary>
  /// Binds each given prompt's first ControllerAwarePrompt, searching inactive children too, to the
  /// current controller with index 0. It then binds every ControllerAwarePrompt under this object
  /// the same way, so prompts in both sets are bound twice.
  /// </summary>
  protected void UpdatePrompts(params GameObject[] prompts)
  {
    foreach (var gameObject in prompts) {
      var promptComponent = gameObject.GetComponentInChildren<ControllerAwarePrompt>(true);
      promptComponent.SetPlayerController(playerController, 0);
    }

    var childrenPrompts = GetComponentsInChildren<ControllerAwarePrompt>(true);

    if (childrenPrompts == null) {
      return;
    }

    foreach (var prompt in childrenPrompts) {
      prompt.SetPlayerController(playerController, 0);
    }
  }

  protected void UpdateNavigationControllers(PlayerController controller)
  {
    // Passing true includes controllers on inactive tabs, so hidden tabs are also ready when they
    // get switched on.
    var navigationControllers = GetComponentsInChildren<UIInventoryNavigationController>(true);

    if (navigationControllers == null) {
      return;
    }

    foreach (var controllerNavigation in navigationControllers) {
      controllerNavigation.UpdatePlayerController(controller);
    }
  }

  /// <summary>
  /// The args are ignored, which is why OnEquip and OnUnequip can call this directly with null
  /// after changing the inventory.
  /// </summary>
  private void UpdateCurrentEquipment(YagaEventArgs args)
  {
    UpdateCurrentEquipedTalismans();
    UpdateCurrentGear();
    UpdateAvatar();
  }

  public void ChangeTabToLeft(ControllerAwarePrompt sender)
  {
    // Steps one InventoryMode ordinal to the left and wraps from 0 to the last ordinal. Ordinals
    // 0, 1, 7, 8 and 9 are passed over. For example, with ten names, moving left from 2 goes to 1
    // (skipped), then 0 (skipped), wraps to 9, skips 9, 8 and 7 and lands on 6. The loop ends only
    // if at least one ordinal outside the skipped set exists.
    int last = Enum.GetNames(typeof(InventoryMode)).Length;
    int index = (int)InventoryType - 1;
    index = (index >= 0) ? index : last - 1;
    while (index == 0 || index == 1 || index == 8 || index == 7 || index == 9) {
      index--;
      index = (index >= 0) ? index : last - 1;
    }
    InventoryType = (InventoryMode)index;
    UpdateUIState();
  }

  public void ChangeTabToRight(ControllerAwarePrompt sender)
  {
    // Same walk as ChangeTabToLeft but to the right, wrapping from the last ordinal to 0. For
    // example, with ten names, moving right from 6 skips 7, 8 and 9, wraps, skips 0 and 1 and
    // lands on 2.
    int last = Enum.GetNames(typeof(InventoryMode)).Length;
    int index = (int)InventoryType + 1;
    index = (index >= last) ? 0 : index;
    while (index == 0 || index == 1 || index == 8 || index == 7 || index == 9) {
      index++;
      index = (index >= last) ? 0 : index;
    }
    InventoryType = (InventoryMode)index;
    UpdateUIState();
  }

  protected virtual void OnDetails(ControllerAwarePrompt sender)
  {
    ShowDetailsScreen();
  }

  protected virtual void OnUnequip(ControllerAwarePrompt sender)
  {
    // With no selection (after a placeholder cell) there is nothing to unequip.
    if (currentSelectedCell == null) return;

    switch (currentSelectedCell.RepresentedItemType) {
      case ItemType.ItemTypeHammer:
        YagaGame.CurrentGame.Player.Inventory.UnequipHammer(playerController.Entity);
        // Re-running the matching selection handler recomputes the prompts, so Equip replaces
        // Unequip for the same cell.
        HammerCellSelected(currentSelectedCell);
        // Drops the trail at once. The later UpdateAvatar call would rebuild it only if a hammer
        // were still equipped.
        RemoveHammerTrail();
        break;
      case ItemType.ItemTypeTool:
        YagaGame.CurrentGame.Player.Inventory.UnequipTool(playerController.Entity);
        ToolCellSelected(currentSelectedCell);
        break;
      case ItemType.ItemTypeMagicItem:
        YagaGame.CurrentGame.Player.Inventory.UnequipMagicItem(playerController.Entity);
        MagicItemCellSelected(currentSelectedCell);
        break;
      case ItemType.ItemTypeTalisman:
        // Talismans are unequipped by id because several can be worn at once.
        YagaGame.CurrentGame.Player.Inventory.UnequipTalisman(currentSelectedCell.ItemID, playerController.Entity);
        TalismanCellSelected(currentSelectedCell);
        break;
    }

    // Refreshes the equipped markers on the visible table only; other tables are refreshed when
    // their tab is shown.
    GetCurrentTableController().UpdateCellsWithEquipState();
    UpdateCurrentEquipment(null);
  }

  protected virtual void OnEquip(ControllerAwarePrompt sender)
  {
    // The confirm sound plays before the null check, so it is heard even when nothing is selected.
    YagaEventsHelper.PostUISoundEvent(UISfx.MenuConfirm);
    var owner = playerController.Entity;
    if (currentSelectedCell == null) return;

    switch (currentSelectedCell.RepresentedItemType) {
      case ItemType.ItemTypeHammer:
        // Hammers and tools both go through EquipWeapon, which receives the weapon object itself
        // and not an item id.
        YagaGame.CurrentGame.Player.Inventory.EquipWeapon(owner, currentSelectedCell.Weapon);
        HammerCellSelected(currentSelectedCell);
        break;
      case ItemType.ItemTypeTool:
        YagaGame.CurrentGame.Player.Inventory.EquipWeapon(owner, currentSelectedCell.Weapon);
        ToolCellSelected(currentSelectedCell);
        break;
      case ItemType.ItemTypeMagicItem:
        YagaGame.CurrentGame.Player.Inventory.EquipMagicItem(owner, currentSelectedCell.ItemID);

        // Equipping a magic item also shows the magic prompt for this player. The equip call comes
        // first.
        YagaEventsHelper.ShowMagicPrompt(playerController);
        MagicItemCellSelected(currentSelectedCell);
        break;
      case ItemType.ItemTypeTalisman:
        YagaGame.CurrentGame.Player.Inventory.EquipTalisman(currentSelectedCell.ItemID, owner);
        TalismanCellSelected(currentSelectedCell);
        break;
    }

    GetCurrentTableController().UpdateCellsWithEquipState();
    UpdateCurrentEquipment(null);
  }

  public void OnDrop(ControllerAwarePrompt sender)
  {
    YagaEventsHelper.PostUISoundEvent(UISfx.MenuConfirm);
    // Uses the item id of the current cell; nothing is posted when the content lookup returns
    // null.
    var item = Globals.Content.Items.GetById(currentSelectedCell.ItemID);
    if (item == null) return;

    // The drop is only posted as a persistent event with the selected index from the current tab's
    // navigation controller. This method changes no menu state itself.
    Globals.Instance.Events.PostPersistentEvent(YagaEvents.ItemDrop, new ItemInventoryActionEventArgs {
      Item = item,
      EntityId = playerController.EntityId,
      ItemIndex = GetCurrentNavigationController().CurrentSelectedItemIndex(),
      RandomDropDirection = true
    });
  }

  private void RemoveHammerTrail()
  {
    if (!hammerHeadVFX) return;

    // The object is unparented before Destroy. Unity removes a destroyed object only at the end of
    // the frame, and detaching keeps it out of HammerHeadVFXRoot's hierarchy until then.
    hammerHeadVFX.transform.parent = null;
    Destroy(hammerHeadVFX);
  }

  private void AddHammerTrail()
  {
    // Any earlier trail is removed first, so repeated avatar updates never stack trails.
    RemoveHammerTrail();

    var currentHammer = YagaGame.CurrentGame.Player.Inventory.EquippedHammer;
    if (currentHammer == null) return;

    // Each forged enhancement with trail visuals spawns its effect under one new object. The
    // object is built even when no enhancement adds visuals.
    hammerHeadVFX = new GameObject("hammer_head_vfx");
    foreach (var enhancementId in currentHammer.Data.ForgedEnhancements) {
      var enhancement = Globals.Content.Enhancements.GetById(enhancementId);

      if (enhancement && enhancement.WeaponTrailUIVisuals != null) {
        enhancement.WeaponTrailUIVisuals.Spawn(hammerHeadVFX.transform);
      }
    }

    // Parenting comes after spawning, and the local position is then zeroed so that the trail sits
    // exactly at the root.
    hammerHeadVFX.transform.parent = HammerHeadVFXRoot.transform;
    hammerHeadVFX.transform.localPosition = Vector2.zero;
  }

  /// <summary>
  /// Maps the active tab to its navigation controller. Any other mode returns the hammers
  /// controller.
  /// </summary>
  private UIInventoryNavigationController GetCurrentNavigationController()
  {
    switch (InventoryType) {
      case InventoryMode.InventoryModeAllItems:
        return AllItemsNavigationController;
      case InventoryMode.InventoryModeHammers:
        return HammersNavigationController;
      case InventoryMode.InventoryModeTools:
        return ToolsNavigationController;
      case InventoryMode.InventoryModeMagicItems:
        return MagicItemsNavigationController;
      case InventoryMode.InventoryModeTalismans:
        return TalismansNavigationController;
      case InventoryMode.InventoryModeCrafting:
        return CraftingNavigationController;
      default:
        return HammersNavigationController;
    }
  }

  /// <summary>
  /// Maps the active tab to its table. Any other mode returns the tools table.
  /// </summary>
  private InventoryTableViewManager GetCurrentTableController()
  {
    switch (InventoryType) {
      case InventoryMode.InventoryModeAllItems:
        return AllItemsTableManager;
      case InventoryMode.InventoryModeHammers:
        return HammersTableManager;
      case InventoryMode.InventoryModeTools:
        return ToolsTableManager;
      case InventoryMode.InventoryModeMagicItems:
        return MagicItemTableManager;
      case InventoryMode.InventoryModeTalismans:
        return TalismansTableManager;
      case InventoryMode.InventoryModeCrafting:
        return CraftingItemTableManager;
      default:
        return ToolsTableManager;
    }
  }

  /// <summary>
  /// The tab-selected methods set the tab directly and redraw without skipping any mode.
  /// </summary>
  public void AllItemsTabSelected()
  {
    InventoryType = InventoryMode.InventoryModeAllItems;
    UpdateUIState();
  }

  public void HammersTabSelected()
  {
    InventoryType = InventoryMode.InventoryModeHammers;
    UpdateUIState();
  }

  public void ToolsTabSelected()
  {
    InventoryType = InventoryMode.InventoryModeTools;
    UpdateUIState();
  }

  public void MagicItemsTabSelected()
  {
    InventoryType = InventoryMode.InventoryModeMagicItems;
    UpdateUIState();
  }

  public void TalismansTabSelected()
  {
    InventoryType = InventoryMode.InventoryModeTalismans;
    UpdateUIState();
  }

  public void CraftingTabSelected()
  {
    InventoryType = InventoryMode.InventoryModeCrafting;
    UpdateUIState();
  }

  /// <summary>
  /// Each focus is highlighted only when the selection's item type matches it. A null selection
  /// leaves all of them at their default sprites.
  /// </summary>
  private void UpdateEquipmentFocus()
  {
    var isHammerSelected = currentSelectedCell != null && currentSelectedCell.RepresentedItemType == ItemType.ItemTypeHammer;
    HammerFocus.sprite = isHammerSelected ? HighlightedHammerFocus : DefaultHammerFocus;

    var isMagicItemSelected = currentSelectedCell != null && currentSelectedCell.RepresentedItemType == ItemType.ItemTypeMagicItem;
    MagicItemFocus.sprite = isMagicItemSelected ? HighlightedMagicItemFocus : DefaultMagicItemFocus;

    var isToolSelected = currentSelectedCell != null && currentSelectedCell.RepresentedItemType == ItemType.ItemTypeTool;
    ToolFocus.sprite = isToolSelected ? HighlightedToolFocus : DefaultToolFocus;

    var isTalismanSelected = currentSelectedCell != null && currentSelectedCell.RepresentedItemType == ItemType.ItemTypeTalisman;
    TalismanFocus_1.sprite = isTalismanSelected ? HighlightedTalismanFocus : DefaultTalismanFocus;
    TalismanFocus_2.sprite = isTalismanSelected ? HighlightedTalismanFocus : DefaultTalismanFocus;
    TalismanFocus_3.sprite = isTalismanSelected ? HighlightedTalismanFocus : DefaultTalismanFocus;
  }

  private void UpdateUIState()
  {
    // Coin and body part counts are redrawn on every tab change and reset.
    CoinCount.text = YagaGame.CurrentGame.Player.NrOfCoins.ToString();
    BodyPartCount.text = YagaGame.CurrentGame.Player.NrOfBodyParts.ToString();


    // Updating tab sprites
    AllItemsTab.sprite = UnselectedAllItemsTabSprite;
    HammersTab.sprite = UnselectedHammersTabSprite;
    ToolsTab.sprite = UnselectedToolsTabSprite;
    MagicItemsTab.sprite = UnselectedMagicItemsTabSprite;
    TalismansTab.sprite = UnselectedTalismansTabSprite;
    CraftingTab.sprite = UnselectedCraftingTabSprite;

    // Exactly one table is active for the six handled modes. Any other mode leaves all six
    // inactive.
    AllItemsTableManager.gameObject.SetActive(InventoryType == InventoryMode.InventoryModeAllItems);
    HammersTableManager.gameObject.SetActive(InventoryType == InventoryMode.InventoryModeHammers);
    ToolsTableManager.gameObject.SetActive(InventoryType == InventoryMode.InventoryModeTools);
    MagicItemTableManager.gameObject.SetActive(InventoryType == InventoryMode.InventoryModeMagicItems);
    TalismansTableManager.gameObject.SetActive(InventoryType == InventoryMode.InventoryModeTalismans);
    CraftingItemTableManager.gameObject.SetActive(InventoryType == InventoryMode.InventoryModeCrafting);

    // Auto scrolling is turned off on all tables, the hidden ones included, on every redraw.
    AllItemsTableManager.DisableAutoScolling();
    HammersTableManager.DisableAutoScolling();
    ToolsTableManager.DisableAutoScolling();
    MagicItemTableManager.DisableAutoScolling();
    TalismansTableManager.DisableAutoScolling();
    CraftingItemTableManager.DisableAutoScolling();

    switch (InventoryType) {
      case InventoryMode.InventoryModeAllItems:
        AllItemsTab.sprite = SelectedAllItemsTabSprite;
        break;
      case InventoryMode.InventoryModeHammers:
        HammersTab.sprite = SelectedHammersTabSprite;
        break;
      case InventoryMode.InventoryModeTools:
        ToolsTab.sprite = SelectedToolsTabSprite;
        break;
      case InventoryMode.InventoryModeMagicItems:
        MagicItemsTab.sprite = SelectedMagicItemsTabSprite;
        break;
      case InventoryMode.InventoryModeTalismans:
        TalismansTab.sprite = SelectedTalismansTabSprite;
        break;
      case InventoryMode.InventoryModeCrafting:
        CraftingTab.sprite = SelectedCraftingTabSprite;
        break;
    }

    // The avatar is not redrawn here; ResetMenu and UpdateCurrentEquipment call UpdateAvatar
    // separately.
    UpdateEquipmentFocus();
    UpdateCurrentEquipedTalismans();
    UpdateCurrentGear();

    // The table that was just activated marks its equipped cells from the current inventory.
    GetCurrentTableController().UpdateCellsWithEquipState();
  }

  private void UpdateAvatar()
  {
    // Initialisation comes first so that the graphics setters below have their avatar parts ready.
    AvatarEquipment.CheckInitialize();
    AddHammerTrail();
    AvatarEquipment.SetHammerVisibility(true);
    AvatarEquipment.SetHammerGraphics(YagaGame.CurrentGame.Player.Inventory.EquippedHammer);
    AvatarEquipment.SetToolGraphics(YagaGame.CurrentGame.Player.Inventory.EquippedTool);
    // The equipped magic item is stored as an id and looked up here to get its definition.
    AvatarEquipment.SetMagicGraphics(Globals.Content.Items.GetById(YagaGame.CurrentGame.Player.Inventory.EquippedMagicItem));
  }

  private void UpdateCurrentGear()
  {
    // All three slots start hidden, and a slot is shown again only when something is equipped in
    // it. Empty slots therefore never keep an old sprite.
    EquipedHammerThumbnail.enabled = false;
    EquipedToolThumbnail.enabled = false;
    EquipedMagicItemThumbnail.enabled = false;

    var hammer = YagaGame.CurrentGame.Player.Inventory.EquippedHammer;
    if (hammer != null) {
      EquipedHammerThumbnail.enabled = true;
      EquipedHammerThumbnail.sprite = hammer.UISprite;
    }

    var tool = YagaGame.CurrentGame.Player.Inventory.EquippedTool;
    if (tool != null) {
      EquipedToolThumbnail.enabled = true;
      EquipedToolThumbnail.sprite = tool.UISprite;
    }

    var magicItem = Globals.Content.Items.GetById(YagaGame.CurrentGame.Player.Inventory.EquippedMagicItem);
    if (magicItem != null) {
      EquipedMagicItemThumbnail.enabled = true;
      EquipedMagicItemThumbnail.sprite = magicItem.UISprite;
    }
  }

  private void UpdateCurrentEquipedTalismans()
  {
    // A slot whose id is empty is treated as unoccupied and its foreground is hidden. Otherwise
    // the item is looked up by id for its sprite.
    if (YagaGame.CurrentGame.Player.Inventory.EquippedTalismans[0] != string.Empty) {
      var talismanItem = Globals.Content.Items.GetById(YagaGame.CurrentGame.Player.Inventory.EquippedTalismans[0]);

      FirstTalisman.Foreground.enabled = true;
      FirstTalisman.Foreground.sprite = talismanItem.UISprite;
    } else {
      FirstTalisman.Foreground.enabled = false;
    }

    if (YagaGame.CurrentGame.Player.Inventory.EquippedTalismans[1] != string.Empty) {
      var talismanItem = Globals.Content.Items.GetById(YagaGame.CurrentGame.Player.Inventory.EquippedTalismans[1]);

      SecondTalisman.Foreground.enabled = true;
      SecondTalisman.Foreground.sprite = talismanItem.UISprite;
    } else {
      SecondTalisman.Foreground.enabled = false;
    }

    if (YagaGame.CurrentGame.Player.Inventory.EquippedTalismans[2] != string.Empty) {
      var talismanItem = Globals.Content.Items.GetById(YagaGame.CurrentGame.Player.Inventory.EquippedTalismans[2]);

      ThirdTalisman.Foreground.enabled = true;
      ThirdTalisman.Foreground.sprite = talismanItem.UISprite;
    } else {
      ThirdTalisman.Foreground.enabled = false;
    }
  }

  /// <summary>
  /// Fills the equipped panel with the current hammer and its enhancement slots, or clears the
  /// panel when no hammer is equipped.
  /// </summary>
  private void SetCurrentEquipedHammerDescription()
  {
    var currentHammer = YagaGame.CurrentGame.Player.Inventory.EquippedHammer;
    if (currentHammer != null) {
      EquipedItemThumbnail.enabled = true;
      EquipedItemThumbnail.sprite = currentHammer.UISprite;
      EquipedItemNameText.text = currentHammer.DisplayName;
      EquipedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Hammer");
      // Weapons show no description text; their enhancement slots are shown instead.
      EquipedItemDescriptionText.text = string.Empty;

      EquippedItemEnhancementsContainer.gameObject.SetActive(true);
      UpdateWeaponEnhancementSlots(EquippedItemEnhancementsContainer.transform, currentHammer);
    } else {
      SetDefaulEquipedItemDescription();
    }
  }

  /// <summary>
  /// Same as the hammer version, but for the equipped tool.
  /// </summary>
  private void SetCurrentEquipedToolDescription()
  {
    var currentTool = YagaGame.CurrentGame.Player.Inventory.EquippedTool;
    if (currentTool != null) {
      EquipedItemThumbnail.enabled = true;
      EquipedItemThumbnail.sprite = currentTool.UISprite;
      EquipedItemNameText.text = currentTool.DisplayName;
      EquipedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Tool");
      EquipedItemDescriptionText.text = string.Empty;

      EquippedItemEnhancementsContainer.gameObject.SetActive(true);
      UpdateWeaponEnhancementSlots(EquippedItemEnhancementsContainer.transform, currentTool);
    } else {
      SetDefaulEquipedItemDescription();
    }
  }

  private void SetCurrentEquipedMagicItemDescription()
  {
    // Magic items have no enhancement slots, so the equipped container is emptied first. When an
    // item is equipped the container is only emptied and not hidden.
    ClearEquipedWeaponEnhancementSlots();

    var currentMagicItem = Globals.Content.Items.GetById(YagaGame.CurrentGame.Player.Inventory.EquippedMagicItem);
    if (currentMagicItem != null) {
      EquipedItemThumbnail.enabled = true;
      EquipedItemThumbnail.sprite = currentMagicItem.UISprite;
      EquipedItemNameText.text = currentMagicItem.DisplayName;
      EquipedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.MagicItem");
      EquipedItemDescriptionText.text = currentMagicItem.DisplayHint;
    } else {
      SetDefaulEquipedItemDescription();
    }
  }

  /// <summary>
  /// Empty state of the equipped panel. EquipedText is enabled only here, and the other description
  /// paths leave it unchanged.
  /// </summary>
  private void SetDefaulEquipedItemDescription()
  {
    EquipedItemThumbnail.enabled = false;
    EquipedItemNameText.text = string.Empty;
    EquipedItemTypeText.text = string.Empty;
    EquipedItemDescriptionText.text = string.Empty;
    EquipedText.enabled = true;
    EquippedItemEnhancementsContainer.gameObject.SetActive(false);
  }

  /// <summary>
  /// Destroy takes effect at the end of the frame, so the cleared cells still count as children
  /// until then.
  /// </summary>
  private void ClearEquipedWeaponEnhancementSlots()
  {
    foreach (Transform child in EquippedItemEnhancementsContainer.transform) {
      Destroy(child.gameObject);
    }
  }

  private void ClearSelectedWeaponEnhancementSlots()
  {
    foreach (Transform child in SelectedItemEnhancementsContainer.transform) {
      Destroy(child.gameObject);
    }
  }

  /// <summary>
  /// Rebuilds the container with one cell per slot of the weapon definition. Forged enhancements
  /// fill the cells in order. For example, with 3 slots and 1 forged enhancement, cell 0 gets that
  /// enhancement's sprite and cells 1 and 2 keep the prefab's thumbnail state. Forged entries
  /// beyond the slot count are not shown.
  /// </summary>
  private void UpdateWeaponEnhancementSlots(Transform container, Weapon weapon)
  {
    foreach (Transform child in container.transform) {
      Destroy(child.gameObject);
    }

    for (int i = 0; i < weapon.Definition.NumberOfSlots; i++) {
      var cell = Instantiate(ItemEnhancementCell);
      var thumbnail = cell.transform.Find("thumbnail").GetComponent<Image>();

      if (i < weapon.Data.ForgedEnhancements.Count) {
        // Enhancements are looked up in the items content here. A missing id leaves that cell's
        // thumbnail as the prefab has it.
        var enhancement = Globals.Content.Items.GetById(weapon.Data.ForgedEnhancements[i]);

        if (enhancement != null) {
          thumbnail.gameObject.SetActive(true);
          thumbnail.sprite = enhancement.UISprite;
        }
      }

      // Passing false keeps the cell's local layout values instead of keeping its world position
      // under the new parent.
      cell.transform.SetParent(container, false);
    }
  }

  /// <summary>
  /// Enhancement and ore cells cannot be equipped or inspected, so all three action prompts are
  /// hidden and the equipped panel is emptied.
  /// </summary>
  public override void EnhancementCellSelected(UINavigationElementInventoryItem cell)
  {
    currentSelectedCell = cell;
    ClearSelectedWeaponEnhancementSlots();

    EquipActionPrompt.gameObject.SetActive(false);
    UnequipActionPrompt.gameObject.SetActive(false);
    DetailsActionPrompt.gameObject.SetActive(false);
    
    UpdateItemDescription(cell.ItemID);
    UpdateEquipmentFocus();
    SetDefaulEquipedItemDescription();
  }

  public override void OreCellSelected(UINavigationElementInventoryItem cell)
  {
    currentSelectedCell = cell;
    ClearSelectedWeaponEnhancementSlots();

    EquipActionPrompt.gameObject.SetActive(false);
    UnequipActionPrompt.gameObject.SetActive(false);
    DetailsActionPrompt.gameObject.SetActive(false);

    UpdateItemDescription(cell.ItemID);
    UpdateEquipmentFocus();
    SetDefaulEquipedItemDescription();
  }

  public override void HammerCellSelected(UINavigationElementInventoryItem cell)
  {
    currentSelectedCell = cell;
    CurrentSelectedWeapon = cell.Weapon;

    // The hammer counts as equipped when its unique id matches that of the equipped hammer. This
    // decides which of Equip and Unequip is shown; the two are never shown together.
    var isAlreadyEquiped = YagaGame.CurrentGame.Player.Inventory.EquippedHammer != null && cell.Weapon.Data.UniqueId == YagaGame.CurrentGame.Player.Inventory.EquippedHammer.Data.UniqueId;
    var showDetailsPrompt = currentSelectedCell.Weapon.Data.OreId != "ore_none";

    EquipActionPrompt.gameObject.SetActive(!isAlreadyEquiped);
    UnequipActionPrompt.gameObject.SetActive(isAlreadyEquiped);
    // The Details prompt is shown for every hammer, which lets ShowDetailsScreen use
    // CurrentSelectedWeapon.
    DetailsActionPrompt.gameObject.SetActive(true);

    UpdateWeaponDescription(cell.Weapon);
    UpdateEquipmentFocus();
    SetCurrentEquipedHammerDescription();
  }

  public override void ToolCellSelected(UINavigationElementInventoryItem cell)
  {
    currentSelectedCell = cell;
    CurrentSelectedWeapon = cell.Weapon;

    // Same equipped check as for hammers, against the equipped tool.
    var isAlreadyEquiped = YagaGame.CurrentGame.Player.Inventory.EquippedTool != null && cell.Weapon.Data.UniqueId == YagaGame.CurrentGame.Player.Inventory.EquippedTool.Data.UniqueId;
    var showDetailsPrompt = currentSelectedCell.Weapon.Data.OreId != "ore_none";

    EquipActionPrompt.gameObject.SetActive(!isAlreadyEquiped);
    UnequipActionPrompt.gameObject.SetActive(isAlreadyEquiped);
    DetailsActionPrompt.gameObject.SetActive(true);

    UpdateWeaponDescription(cell.Weapon);
    UpdateEquipmentFocus();
    SetCurrentEquipedToolDescription();
  }

  public override void MagicItemCellSelected(UINavigationElementInventoryItem cell)
  {
    currentSelectedCell = cell;
    ClearSelectedWeaponEnhancementSlots();

    // Magic items are compared by item id, since only one id is stored as equipped.
    var isAlreadyEquiped = cell.ItemID == YagaGame.CurrentGame.Player.Inventory.EquippedMagicItem;
    var itemDef = Globals.Content.Items.GetById(cell.ItemID);

    // Both prompts also need CanBeEquiped, so an item that cannot be equipped shows neither. The
    // item is expected to exist in the content lookup.
    EquipActionPrompt.gameObject.SetActive(!isAlreadyEquiped && itemDef.CanBeEquiped);
    UnequipActionPrompt.gameObject.SetActive(isAlreadyEquiped && itemDef.CanBeEquiped);
    DetailsActionPrompt.gameObject.SetActive(false);

    UpdateItemDescription(cell.ItemID);
    UpdateEquipmentFocus();
    SetCurrentEquipedMagicItemDescription();
  }

  public override void TalismanCellSelected(UINavigationElementInventoryItem cell)
  {
    currentSelectedCell = cell;
    ClearSelectedWeaponEnhancementSlots();

    // The inventory decides whether this talisman id is in any equipped slot.
    var isAlreadyEquipped = YagaGame.CurrentGame.Player.Inventory.TalismanIsEquiped(cell.ItemID);
    var itemDef = Globals.Content.Items.GetById(cell.ItemID);

    EquipActionPrompt.gameObject.SetActive(!isAlreadyEquipped && itemDef.CanBeEquiped);
    UnequipActionPrompt.gameObject.SetActive(isAlreadyEquipped && itemDef.CanBeEquiped);
    DetailsActionPrompt.gameObject.SetActive(false);

    UpdateItemDescription(cell.ItemID);
    UpdateEquipmentFocus();
    // Talismans are shown in their own slots, so the equipped-item panel is left empty.
    SetDefaulEquipedItemDescription();
  }

  public override void PlaceholderCellSelected()
  {
    ClearSelectedWeaponEnhancementSlots();
    // Clearing the selection makes OnEquip and OnUnequip return early until a real cell is
    // selected.
    currentSelectedCell = null;

    EquipActionPrompt.gameObject.SetActive(false);
    UnequipActionPrompt.gameObject.SetActive(false);
    DetailsActionPrompt.gameObject.SetActive(false);

    ClearItemDescription();
    UpdateEquipmentFocus();
    SetDefaulEquipedItemDescription();
  }

  /// <summary>
  /// Button entry points that run the prompt handlers with no sender.
  /// </summary>
  public void OnDerailsClicked()
  {
    OnDetails(null);
  }

  public void OnEquipClicked()
  {
    OnEquip(null);
  }

  public void OnUnequipClicked()
  {
    OnUnequip(null);
  }

  public override void OreCellClicked(string oreID)
  {
  }

  public override void EnhancementCellClicked(string enhancementID)
  {
  }

  /// <summary>
  /// The hammer argument only picks between equip and unequip. The item acted on is
  /// currentSelectedCell, so the clicked cell must already have been selected.
  /// </summary>
  public override void HammerCellClicked(Weapon hammer)
  {
    var isAlreadyEquiped = YagaGame.CurrentGame.Player.Inventory.EquippedHammer != null && hammer.Data.UniqueId == YagaGame.CurrentGame.Player.Inventory.EquippedHammer.Data.UniqueId;
    if (isAlreadyEquiped) {
      OnUnequip(null);
    } else {
      OnEquip(null);
    }
  }

  /// <summary>
  /// Same toggle as for hammers, checked against the equipped tool.
  /// </summary>
  public override void ToolCellClicked(Weapon tool)
  {
    var isAlreadyEquiped = YagaGame.CurrentGame.Player.Inventory.EquippedTool != null && tool.Data.UniqueId == YagaGame.CurrentGame.Player.Inventory.EquippedTool.Data.UniqueId;
    if (isAlreadyEquiped) {
      OnUnequip(null);
    } else {
      OnEquip(null);
    }
  }

  /// <summary>
  /// The toggle depends only on whether this id is the equipped magic item.
  /// </summary>
  public override void MagicItemCellClicked(string magicItemID)
  {
    var isAlreadyEquiped = magicItemID == YagaGame.CurrentGame.Player.Inventory.EquippedMagicItem;
    if (isAlreadyEquiped) {
      OnUnequip(null);
    } else {
      OnEquip(null);
    }
  }

  /// <summary>
  /// The toggle depends on whether the talisman id sits in any equipped slot.
  /// </summary>
  public override void TalismanCellClicked(string talismanID)
  {
    var isAlreadyEquiped = YagaGame.CurrentGame.Player.Inventory.TalismanIsEquiped(talismanID);
    if (isAlreadyEquiped) {
      OnUnequip(null);
    } else {
      OnEquip(null);
    }
  }

  /// <summary>
  /// Crafting queries the table may ask; this menu reports nothing as in use by crafting.
  /// </summary>
  public override bool OreIsEquipedInCrafting(string oreID)
  {
    return false;
  }

  public override bool EnhancementIsEquipedInCrafting(string enhancementID)
  {
    return false;
  }

  /// <summary>
  /// Every enhancement counts as available for the weapon in this menu.
  /// </summary>
  public override bool EnhancementIsAvailableForWeapon(string enhancementID)
  {
    return true;
  }

  public override void MouseEntered(UINavigationElementInventoryItem cell)
  {
  }

  public override void MouseExit(UINavigationElementInventoryItem cell)
  {
  }

  /// <summary>
  /// Every item and weapon offered to a table is shown here; nothing is filtered.
  /// </summary>
  public override bool ShouldAddItem(Item itemToBeAdded)
  {
    return true;
  }

  public override bool ShouldAddWeapon(Weapon itemToBeAdded)
  {
    return true;
  }

  private void ClearItemDescription()
  {
    // Hides the value row and the description object along with clearing their texts, so that an
    // empty selection leaves no blank rows.
    SelectedItemThumbnail.enabled = false;
    SelectedItemNameText.text = string.Empty;
    
    SelectedItemValueText.text = string.Empty;
    SelectedItemValue.gameObject.SetActive(false);
    
    SelectedItemTypeText.text = string.Empty;
    SelectedItemDescriptionText.text = string.Empty;
    SelectedItemDescriptionText.gameObject.SetActive(false);
    SelectedText.enabled = false;
  }

  private void UpdateWeaponDescription(Weapon weapon)
  {
    SelectedItemThumbnail.enabled = true;
    SelectedItemThumbnail.sprite = weapon.UISprite;
    SelectedItemNameText.text = weapon.DisplayName;
    // Weapons hide the description text and the value row; the enhancement slots below take their
    // place.
    SelectedItemDescriptionText.gameObject.SetActive(false);
    SelectedText.enabled = true;
    
    SelectedItemValue.gameObject.SetActive(false);

    // Only Primary weapons are labelled as hammers; every other weapon type gets the tool label.
    if (weapon.Definition.WeaponType == WeaponType.Primary) {
      SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Hammer");
    } else {
      SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Tool");
    }

    UpdateWeaponEnhancementSlots(SelectedItemEnhancementsContainer.transform, weapon);
  }

  private void UpdateItemDescription(string ItemID)
  {
    var item = Globals.Content.Items.GetById(ItemID);
    SelectedItemThumbnail.enabled = true;
    SelectedItemThumbnail.sprite = item.UISprite;
    SelectedItemNameText.text = item.DisplayName;
    SelectedItemDescriptionText.text = item.DisplayHint;
    SelectedItemDescriptionText.gameObject.SetActive(true);
    SelectedText.enabled = true;

    // Shown value is MonetaryValue times the player's sell price multiplier. For example, a value
    // of 10 with a multiplier of 0.5 shows "5". Without stats the multiplier is 1, so it shows
    // "10".
    float multiplier = stats == null ? 1f : stats[Stat.SellPriceMultiplier];
    SelectedItemValueText.text = (item.MonetaryValue * multiplier).ToString();
    SelectedItemValue.gameObject.SetActive(true);
    
    // Item types outside these four leave the type text from the previous selection.
    switch (item.Type) {
      case Item.ItemType.Enhancement:
        SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Enhancement");
        break;
      case Item.ItemType.Magic:
        SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.MagicItem");
        break;
      case Item.ItemType.Ore:
        SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Ore");
        break;
      case Item.ItemType.Talisman:
        SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Talisman");
        break;
    }

    // Plain items have no slots, so any weapon slots left from an earlier selection are removed.
    ClearSelectedWeaponEnhancementSlots();
  }

  /*
   * Details screen changes
   */
  public void HideDetailsScreen()
  {
    // Gives back closing and tab navigation to the character screen, undoing ShowDetailsScreen.
    CharScreenManager.ScreenCanBeClosedByUser = true;
    CharScreenManager.EnableTabNavigation(true);

    WeaponDetailsMenuManager.gameObject.SetActive(false);

    SetActiveStateForPrompts(true);
    SetActiveStateForNavigationControllers(true);
  }

  public void ShowDetailsScreen()
  {
    // While the details screen is open, the character screen can't be closed or switched away
    // from.
    CharScreenManager.ScreenCanBeClosedByUser = false;
    CharScreenManager.EnableTabNavigation(false);

    // The details menu is reset with the last selected weapon before it is shown, and this menu is
    // passed as its delegate.
    WeaponDetailsMenuManager.ResetMenu(this, CurrentSelectedWeapon, playerController);
    WeaponDetailsMenuManager.gameObject.SetActive(true);

    SetActiveStateForPrompts(false);
    SetActiveStateForNavigationControllers(false);
  }

  /// <summary>
  /// Changes only each prompt component's enabled flag. Whether the prompt GameObjects are active,
  /// which the selection handlers set, is left unchanged.
  /// </summary>
  private void SetActiveStateForPrompts(bool isActive)
  {
    InventoryLeftTabPrompt.enabled = isActive;
    InventoryRightTabPrompt.enabled = isActive;
    EquipActionPrompt.enabled = isActive;
    UnequipActionPrompt.enabled = isActive;
    DetailsActionPrompt.enabled = isActive;
    CloseActionPrompt.enabled = isActive;
  }

  private void SetActiveStateForNavigationControllers(bool isActive)
  {
    // Only the current tab's controller is toggled. Show and Hide reach the same controller only
    // if InventoryType has not changed between the two calls.
    switch (InventoryType) {
      case InventoryMode.InventoryModeAllItems:
        AllItemsNavigationController.enabled = isActive;
        break;
      case InventoryMode.InventoryModeHammers:
        HammersNavigationController.enabled = isActive;
        break;
      case InventoryMode.InventoryModeTools:
        ToolsNavigationController.enabled = isActive;
        break;
      case InventoryMode.InventoryModeMagicItems:
        MagicItemsNavigationController.enabled = isActive;
        break;
      case InventoryMode.InventoryModeTalismans:
        TalismansNavigationController.enabled = isActive;
        break;
      case InventoryMode.InventoryModeCrafting:
        CraftingNavigationController.enabled = isActive;
        break;
    }
  }
};

}

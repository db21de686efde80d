/*
 * Runs the inventory screen used to give or sell items to a recipient. Update polls the event bus,
 * and a GiftProcessStarted event opens the screen. The handler sets the player on prompts and
 * navigation controllers, reloads the four item tables, shows the tabs allowed by the requested
 * mode, sets the title from the screen type, and selects the current cell of the active table.
 * Selecting a cell fills the detail panel and records CurrentSelectionID. Giving queues that ID
 * for GiftTargetId through GameActions. GiftSent events set a flag that makes the next tab change
 * reload the tables. Closing posts MenuClosed and StartTradeStackAnimation and hands the cached
 * value back to the post-processing transition.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.enums;
using yaga.code.game.items;
using yaga.code.game.ui;
using yaga.code.game.user_data;
using yaga.code.game.utils;
namespace yaga.code.game.UI
{
    public class UIInventoryGiftController : InventoryDelegate
    {
        public Canvas Canvas;

        [Header("Table Managers")]
        public InventoryTableViewManager AllItemsTableManager;
        public InventoryTableViewManager MagicItemsTableManager;
        public InventoryTableViewManager TalismanTableManager;
        public InventoryTableViewManager CraftingTableManager;
        
        /// <summary>
        /// Recipient taken from the GiftProcessStartedEventArgs, passed with every queued gift.
        /// </summary>
        private int GiftTargetId;

        [Header("Tabs")]
        public Image AllItemsTab;
        public Image MagicItemsTab;
        public Image TalismansTab;
        public Image CraftingTab;
        
        [Header("Actions Prompts")]
        public ControllerAwarePrompt InventoryClosePrompt;
        public ControllerAwarePrompt GiftPrompt;
        public ControllerAwarePrompt SellPrompt;

        [Header("Nav Prompts")] 
        public ControllerAwarePrompt InventoryLeftTabPrompt;
        public ControllerAwarePrompt InventoryRightTabPrompt;

        [Header("Tab Selection Indicators")]
        public Sprite SelectedAllItemsTabSprite;
        public Sprite UnselectedAllItemsTabSprite;
        public Sprite UnselectedMagicItemsTabSprite;
        public Sprite SelectedMagicItemsTabSprite;
        public Sprite SelectedTalismansTabSprite;
        public Sprite UnselectedTalismansTabSprite;
        public Sprite SelectedCraftingTabSprite;
        public Sprite UnselectedCraftingTabSprite;

        [Header("Current selection")]
        public Image SmallItemThumbnail;
        public GameObject CoinDisplay;
        public TextMeshProUGUI SelectedItemNameText;
        public TextMeshProUGUI SelectedItemValueText;
        public TextMeshProUGUI SelectedItemTypeText;
        public TextMeshProUGUI SelectedItemDescriptionText;

        [Header("UI Elements")]
        public TextMeshProUGUI ScreenTitle;

        [Header("Coin Count")]
        public TextMeshProUGUI CoinCount;

        /// <summary>
        /// Name this controller polls persistent events under in Update.
        /// </summary>
        private const string UniqueName = "inventory_gift_controller"; 
        
        private PlayerController playerController;

        //Trading screen
        private TradeScreenType screenType;
        
        /// <summary>
        /// Set by GiftSent events and cleared by RefreshDataIfNeeded when it reloads the tables.
        /// </summary>
        private bool inventoryChanged = false;

        /// <summary>
        /// Item of the last selected cell. PlaceholderCellSelected sets it to empty, and OnGift and
        /// the *CellClicked handlers act on it.
        /// </summary>
        private string CurrentSelectionID = String.Empty;
        
        /// <summary>
        /// Active tab. On open it is set from the event's InventoryMode, which also decides which
        /// tabs are visible.
        /// </summary>
        private InventoryMode InventoryType = InventoryMode.InventoryModeAllGiftItems;
        /// <summary>
        /// Value returned by TransitionTo when the screen switches to Regular on open, handed back
        /// to TransitionTo in ExecuteCloseScreen.
        /// </summary>
        private PostProcType cachedPostProcEffects;
        
        /// <summary>
        /// Built once in Start, so Update does not create new delegates from the method groups
        /// every frame.
        /// </summary>
        private YagaBusSystem.FrameEventCallback OnGiftProcessStarted_cb;
        private YagaBusSystem.FrameEventCallback OnInventoryChanged_cb;
        private CharacterStats stats;

        private void Start ()
        {
            OnGiftProcessStarted_cb = OnGiftProcessStarted;
            OnInventoryChanged_cb = OnInventoryChanged;
            
            // Both the Sell and the Gift prompt run OnGift, so a trade goes through the same
            // queuing path as a gift.
            SellPrompt.OnUserAction += OnGift;
            GiftPrompt.OnUserAction  += OnGift;
            InventoryClosePrompt.OnUserAction += OnClose;
            InventoryLeftTabPrompt.OnUserAction += ChangeTabToLeft;
            InventoryRightTabPrompt.OnUserAction += ChangeTabToRight;
        }

        private void Destroy()
        {
            // Removes the same handlers that Start adds.
            InventoryLeftTabPrompt.OnUserAction -= ChangeTabToLeft;
            InventoryRightTabPrompt.OnUserAction -= ChangeTabToRight;
            SellPrompt.OnUserAction -= OnGift;
            GiftPrompt.OnUserAction -= OnGift;
            InventoryClosePrompt.OnUserAction -= OnClose;
        }

        private void Update ()
        {
            // Handles GiftProcessStarted, which opens the screen, and GiftSent, which marks the
            // inventory for reload, on every frame, even while the canvas is hidden.
            YagaBusSystem events = Globals.Instance.Events;
            events.ProcessPersistentEvents (YagaEvents.GiftProcessStarted, UniqueName, OnGiftProcessStarted_cb);
            events.ProcessPersistentEvents (YagaEvents.GiftSent, UniqueName, OnInventoryChanged_cb);
        }
        
        private void OnInventoryChanged (YagaEventArgs eventArgs)
        {
            inventoryChanged = true;
        }
        
        private void OnGiftProcessStarted (YagaEventArgs eventArgs)
        {
            var args = eventArgs as GiftProcessStartedEventArgs;
            
            YagaEventsHelper.PostUISoundEvent(UISfx.RadialWheelOpen);
            Globals.Instance.Events.PostPersistentEvent(YagaEvents.MenuOpened);
            cachedPostProcEffects = Globals.Instance.PostProcEffects.TransitionTo(PostProcType.Regular);

            // The player and stats are kept from the event so that prompts, queued gifts and shown
            // prices refer to the giver.
            playerController = args.Player.GetComponent<PlayerController>();
            stats = args.Player.GetComponent<CharacterStats>();
            
            UpdatePrompts(playerController);

            GiftTargetId = args.RecipientId;
            
            AllItemsTableManager.ResetMenu(playerController, this);
            MagicItemsTableManager.ResetMenu(playerController, this);
            TalismanTableManager.ResetMenu(playerController, this);
            CraftingTableManager.ResetMenu(playerController, this);
            
            // The canvas is turned on before UpdateUIState, which selects the current cell of the
            // active table.
            Canvas.gameObject.SetActive(true);

            InventoryType = args.InventoryMode;
            
            // The mode from the event decides both which tabs exist and whether the tab arrows are
            // shown. Only AllGiftItems offers all four tabs and the arrows.
            RemoveUnusedTabs(InventoryType);
            DisableNavigationIfNoTabsAvailable(InventoryType);
            
            screenType = args.ScreenType;
            
            UpdateForTradeMode();
            
            // A forced reload runs even if no GiftSent arrived, and it clears any pending
            // inventoryChanged flag.
            RefreshDataIfNeeded(true);
            
            UpdateUIState();
        }

        private void UpdatePrompts(PlayerController playerController)
        {
            InventoryClosePrompt.SetPlayerController(playerController, 0);
            SellPrompt.SetPlayerController(playerController, 0);
            GiftPrompt.SetPlayerController(playerController, 0);
            InventoryLeftTabPrompt.SetPlayerController(playerController, 0);
            InventoryRightTabPrompt.SetPlayerController(playerController, 0);
            
            // After the five named prompts, every ControllerAwarePrompt below this object,
            // including inactive ones, also gets the player, so prompts inside the item tables
            // follow the same controller.
            ControllerAwarePrompt[] tableManagers = GetComponentsInChildren<ControllerAwarePrompt>(true);

            if (tableManagers == null)
            {
                return;
            }

            foreach (var manager in tableManagers)
            {
                manager.SetPlayerController(playerController, 0);
            }
            
            UpdateNavigationControllers(playerController);
        }
        
        protected void UpdateNavigationControllers(PlayerController controller)
        {
            // Includes inactive children, so the tables that are hidden at the moment also get the
            // player.
            UINavigationController[] tableManagers = GetComponentsInChildren<UINavigationController>(true);

            if (tableManagers == null)
            {
                return;
            }

            foreach (var manager in tableManagers)
            {
                manager.UpdatePlayerController(controller);
            }
        }
        
        /// <summary>
        /// Shared by cancel and single-gift completion; posts MenuClosed, starts the queued gifts and
        /// restores the cached post-processing before hiding the canvas.
        /// </summary>
        void ExecuteCloseScreen()
        {
            YagaEventsHelper.PostUISoundEvent(UISfx.RadialWheelOpen);
            yaga.code.engine.systems.YagaBusSystem events = Globals.Instance.Events;
            events.PostPersistentEvent ((uint)YagaEvents.MenuClosed, new UIRequestedEventArgs { PlayerController = playerController });
            // The gifts queued while the screen was open start on their way once it closes.
            events.PostPersistentEvent (YagaEvents.StartTradeStackAnimation);
            
            Globals.Instance.PostProcEffects.TransitionTo(cachedPostProcEffects);
            
            Canvas.gameObject.SetActive(false);
        }
        
        private void OnClose (ControllerAwarePrompt sender)
        {
            // The shared close runs first. GiftProcessClosed is then posted with CanceledByUser
            // set.
            ExecuteCloseScreen();
            
            YagaBusSystem events = Globals.Instance.Events;
            events.PostPersistentEvent ((uint)YagaEvents.GiftProcessClosed, new GiftProcessClosedEventArgs { CanceledByUser = true });
            
            // A cancelled single gift does not post ShowDialogueParticipant. OnGift posts it when
            // a single gift is actually given.
            if (screenType != TradeScreenType.InventoryScreenTypeSingleGift)
            {
                Globals.Instance.Events.PostPersistentEvent (YagaEvents.ShowDialogueParticipant);
            }
        }
        
        protected virtual void OnGift (ControllerAwarePrompt sender)
        {
            // If the lookup finds no item for CurrentSelectionID, nothing is queued and the screen
            // stays open.
            Item item = Globals.Content.Items.GetById(CurrentSelectionID);
            if (item == null)
            {
                return;
            }

            // Queue entry: giver's entity id, item id and recipient id. StartTradeStackAnimation
            // posted on close starts the queue.
            Globals.Instance.GameActions.AddGiftItemToQueue(playerController.EntityId, CurrentSelectionID,GiftTargetId);
            
            // A single-gift screen closes after one item. Trade and multiple-gift screens stay
            // open so more items can be queued.
            if (screenType == TradeScreenType.InventoryScreenTypeSingleGift)
            {
                ExecuteCloseScreen();
                Globals.Instance.Events.PostPersistentEvent (YagaEvents.ShowDialogueParticipant);
            }
        }

        public void OnGiftClicked()
        {
            // Sender is null here, and neither OnGift nor OnClose reads it.
            OnGift(null);
        }

        public void OnCloseClicked()
        {
            OnClose(null);
        }
        
        /// <summary>
        /// Hammer and tool cells change nothing here, so the detail panel, prompts and
        /// CurrentSelectionID keep their previous values.
        /// </summary>
        public override void HammerCellSelected (UINavigationElementInventoryItem cell)
        {
            
        }

        public override void OreCellSelected(UINavigationElementInventoryItem cell)
        {
            CurrentSelectionID = cell.ItemID;

            SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Ore");
            
            UpdateCurentItemDescription(cell.ItemID);
            
            // In trade screens only the Sell prompt is shown. In every other screen type only the
            // Gift prompt is shown.
            GiftPrompt.gameObject.SetActive(screenType != TradeScreenType.InventoryScreenTypeTrade);
            SellPrompt.gameObject.SetActive(screenType == TradeScreenType.InventoryScreenTypeTrade);
        }
        
        public override void ToolCellSelected (UINavigationElementInventoryItem cell)
        {
            
        }

        public override void MagicItemCellSelected(UINavigationElementInventoryItem cell)
        {
            CurrentSelectionID = cell.ItemID;
            SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.MagicItem");
            
            UpdateCurentItemDescription(cell.ItemID);
            
            GiftPrompt.gameObject.SetActive(screenType != TradeScreenType.InventoryScreenTypeTrade);
            SellPrompt.gameObject.SetActive(screenType == TradeScreenType.InventoryScreenTypeTrade);
        }
        
        public override void TalismanCellSelected (UINavigationElementInventoryItem cell)
        {
            CurrentSelectionID = cell.ItemID;
            SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Talisman");
            
            UpdateCurentItemDescription(cell.ItemID);
            
            GiftPrompt.gameObject.SetActive(screenType != TradeScreenType.InventoryScreenTypeTrade);
            SellPrompt.gameObject.SetActive(screenType == TradeScreenType.InventoryScreenTypeTrade);
        }

        /// <summary>
        /// Clears the detail panel and hides both action prompts, so a placeholder cell offers
        /// nothing to give or sell.
        /// </summary>
        public override void PlaceholderCellSelected()
        {
            SmallItemThumbnail.enabled = false;
            SelectedItemNameText.text = String.Empty;
            SelectedItemDescriptionText.text = String.Empty;
            SelectedItemTypeText.text = String.Empty;
            CurrentSelectionID = String.Empty;
            GiftPrompt.gameObject.SetActive(false);
            SellPrompt.gameObject.SetActive(false);
            CoinDisplay.SetActive(false);
            SelectedItemValueText.text =  "0";
        }
        
        public override void EnhancementCellSelected(UINavigationElementInventoryItem cell)
        {
            CurrentSelectionID = cell.ItemID;
            SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Enhancement");
            
            UpdateCurentItemDescription(cell.ItemID);
            
            GiftPrompt.gameObject.SetActive(screenType != TradeScreenType.InventoryScreenTypeTrade);
            SellPrompt.gameObject.SetActive(screenType == TradeScreenType.InventoryScreenTypeTrade);
        }
        
        /// <summary>
        /// Gives CurrentSelectionID, set by the matching *CellSelected handler; the ID argument is
        /// not read.
        /// </summary>
        public override void OreCellClicked (string oreID)
        {
            OnGift(null);
        }
        
        public override void EnhancementCellClicked (string enhancementID)
        {
            OnGift(null);
        }
        
        public override void HammerCellClicked (Weapon hammer)
        {
            
        }
        
        public override void ToolCellClicked (Weapon tool)
        {
            
        }

        public override void MagicItemCellClicked (string magicItemID)
        {
            OnGift(null);
        }
        
        public override void TalismanCellClicked (string talismanID)
        {
            OnGift(null);
        }
        
        /// <summary>
        /// No item is marked as equipped in crafting on this screen.
        /// </summary>
        public override bool OreIsEquipedInCrafting (string oreID)
        {
            return false;
        }

        public override bool EnhancementIsEquipedInCrafting(string enhancementID)
        {
            return false;
        }
        
        public override bool ShouldAddItem (Item itemToBeAdded)
        {
            // Items tagged quest_item are left out of every table, so they cannot be given or
            // sold.
            return !itemToBeAdded.Tags.HasTag("quest_item");
        }
        
        public override bool ShouldAddWeapon(Weapon itemToBeAdded)
        {
            return true;
        }
        
        public void ChangeTabToLeft (ControllerAwarePrompt sender)
        {
            // Wrapping treats the enum values as running from 0 to the number of names minus one.
            int inventoryNumberOfEntries = Enum.GetNames(typeof(InventoryMode)).Length;
            int index = (int)InventoryType;
            
            index--;
            index = index >= 0 ? index : inventoryNumberOfEntries - 1;
            
            //hardcoded to don't show the options tab and the key items tab
            while (index != 1 && index != 5 && index != 4 && index != 6)
            {
                index--;
                index = index >= 0 ? index : inventoryNumberOfEntries - 1;
            }
            
            InventoryType = (InventoryMode)index;
            
            RefreshDataIfNeeded();
            
            UpdateUIState();
        }

        public void ChangeTabToRight (ControllerAwarePrompt sender)
        {
            int inventoryNumberOfEntries = Enum.GetNames(typeof(InventoryMode)).Length;
            int index = (int)InventoryType;
            
            index++;
            // Mirrors ChangeTabToLeft, stepping up and wrapping from the last value back to 0
            // until it reaches 1, 4, 5 or 6.
            index = index >= inventoryNumberOfEntries ? 0 : index;
            
            //hardcoded to don't show the options tab and the key items tab
            while (index != 1 && index != 5 && index != 4 && index != 6)
            {
                index++;
                index = index >= inventoryNumberOfEntries ? 0 : index;
            }
            
            InventoryType = (InventoryMode)index;
            
            RefreshDataIfNeeded();
            
            UpdateUIState();
        }

        private void UpdateUIState()
        {
            // All four tabs are reset to their unselected sprites first, so only the switch below
            // marks one as selected.
            MagicItemsTab.sprite = UnselectedMagicItemsTabSprite;
            TalismansTab.sprite = UnselectedTalismansTabSprite;
            AllItemsTab.sprite = UnselectedAllItemsTabSprite;
            CraftingTab.sprite = UnselectedCraftingTabSprite;

            // Only the table of the active mode stays active. For a mode outside these four, every
            // table is hidden and no tab is highlighted.
            AllItemsTableManager.gameObject.SetActive(InventoryType == InventoryMode.InventoryModeAllGiftItems);
            MagicItemsTableManager.gameObject.SetActive(InventoryType == InventoryMode.InventoryModeMagicItems);
            TalismanTableManager.gameObject.SetActive(InventoryType == InventoryMode.InventoryModeTalismans);
            CraftingTableManager.gameObject.SetActive(InventoryType == InventoryMode.InventoryModeCrafting);

            AllItemsTableManager.DisableAutoScolling();
            MagicItemsTableManager.DisableAutoScolling();
            TalismanTableManager.DisableAutoScolling();
            CraftingTableManager.DisableAutoScolling();
            
            switch (InventoryType)
            {
                case InventoryMode.InventoryModeAllGiftItems:
                    AllItemsTab.sprite = SelectedAllItemsTabSprite;
                    // Selecting the active table's current element again brings its highlight back
                    // after the tab switch. GetCurrentElement first validates the index.
                    AllItemsTableManager.ItemsNavigationController.GetCurrentElement().Selected();
                    break;
                case InventoryMode.InventoryModeMagicItems:
                    MagicItemsTab.sprite = SelectedMagicItemsTabSprite;
                    MagicItemsTableManager.ItemsNavigationController.GetCurrentElement().Selected();
                    break;
                case InventoryMode.InventoryModeTalismans:
                    TalismansTab.sprite = SelectedTalismansTabSprite;
                    TalismanTableManager.ItemsNavigationController.GetCurrentElement().Selected();
                    break;
                case InventoryMode.InventoryModeCrafting:
                    CraftingTab.sprite = SelectedCraftingTabSprite;
                    CraftingTableManager.ItemsNavigationController.GetCurrentElement().Selected();
                    break;
                default:
                    break;
            }

            // Coin total is refreshed each time the tab state is redrawn.
            CoinCount.text = YagaGame.CurrentGame.Player.NrOfCoins.ToString();
            
            RefreshDataIfNeeded();
        }
        
        private void UpdateCurentItemDescription(string itemID)
        {
            Item currentSelection = Globals.Content.Items.GetById(itemID);

            // If nothing is found, the panel keeps what it showed before.
            if (currentSelection == null)
            {
                return;
            }

            SmallItemThumbnail.enabled = true;
            SmallItemThumbnail.sprite= currentSelection.UISprite;

            SelectedItemNameText.text = currentSelection.DisplayName;
            SelectedItemDescriptionText.text = currentSelection.DisplayHint;
            CoinDisplay.SetActive(true);
            
            // Without CharacterStats the price is not scaled. For example, a value of 20 with a
            // SellPriceMultiplier of 1.5 shows 30. The same multiplier is used in every screen
            // type.
            float priceMultiplier = stats == null ? 1f : stats[Stat.SellPriceMultiplier];
            
            SelectedItemValueText.text = (currentSelection.MonetaryValue  * priceMultiplier).ToString();
        }

        /// <summary>
        /// Direct tab setters. Unlike the arrow handlers, they set the mode without skipping any
        /// value.
        /// </summary>
        public void AllItemsTabSelected()
        {
            InventoryType = InventoryMode.InventoryModeAllGiftItems;
            
            RefreshDataIfNeeded();
            
            UpdateUIState();
        }
        
        public void TalismansTabSelected()
        {
            InventoryType = InventoryMode.InventoryModeTalismans;
            
            RefreshDataIfNeeded();

            UpdateUIState();
        }

        public void MagicItemsTabSelected()
        {
            InventoryType = InventoryMode.InventoryModeMagicItems;
            
            RefreshDataIfNeeded();
            
            UpdateUIState();
        }
        
        public void CraftingTabSelected()
        {
            InventoryType = InventoryMode.InventoryModeCrafting;
            
            RefreshDataIfNeeded();
            
            UpdateUIState();
        }
        
        public override bool EnhancementIsAvailableForWeapon(string enhancementID)
        {
            return true;
        }

        void UpdateForTradeMode()
        {
            // Single and multiple gifts share the Give title and trade uses Sell. Any other screen
            // type leaves the title unchanged.
            switch (screenType)
            {
                case TradeScreenType.InventoryScreenTypeSingleGift:
                    ScreenTitle.text = LocalizedStrings.GetString("GiveMenu.Give");
                    break;
                case TradeScreenType.InventoryScreenTypeTrade:
                    ScreenTitle.text = LocalizedStrings.GetString("GiveMenu.Sell");
                    break;
                case TradeScreenType.InventoryScreenTypeMultipleGift:
                    ScreenTitle.text = LocalizedStrings.GetString("GiveMenu.Give");
                    break;
                default:
                    break;
            }
        }
        
         void RefreshDataIfNeeded(bool forceRefresh = false)
        {
            // All four tables are reloaded, not only the visible one. The flag is cleared first,
            // so a later call reloads again only after another GiftSent.
            if (inventoryChanged || forceRefresh)
            {
                inventoryChanged = false;
                AllItemsTableManager.ResetMenu(playerController, this);
                MagicItemsTableManager.ResetMenu(playerController, this);
                TalismanTableManager.ResetMenu(playerController, this);
                CraftingTableManager.ResetMenu(playerController, this);
            }
        }
         
        /// <summary>
        /// Hovering previews an item in the detail panel but leaves CurrentSelectionID as it is, so
        /// a gift still applies to the selected cell.
        /// </summary>
        public override void MouseEntered (UINavigationElementInventoryItem cell)
        {
            UpdateCurentItemDescription(cell.ItemID);
            UpdateSelectedItemType(cell.ItemID);
        }

        public override void MouseExit(UINavigationElementInventoryItem cell)
        {
            // Brings the panel back to the selected item. If no item is found for
            // CurrentSelectionID, the hovered item's details stay on screen.
            UpdateCurentItemDescription(CurrentSelectionID);
            UpdateSelectedItemType(CurrentSelectionID);
        }

        void UpdateSelectedItemType(string id)
        {
            // An empty or null ID leaves the type label unchanged, and types other than the four
            // below do the same.
            if (id == null || id == String.Empty)
            {
                return;
            }
            
            Item currentItem = Globals.Content.Items.GetById(id);

            switch(currentItem.Type)
            {
                case Item.ItemType.Enhancement:
                    SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Enhancement");
                    break;
                case Item.ItemType.Ore:
                    SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Ore");
                    break;
                case Item.ItemType.Magic:
                    SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.MagicItem");
                    break;
                case Item.ItemType.Talisman:
                    SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Talisman");
                    break;
                default:
                    break;
            }
        }

        
        void DisableNavigationIfNoTabsAvailable(InventoryMode inventoryMode)
        {
            // Tab arrows only appear in AllGiftItems mode, since every other mode shows a single
            // tab.
            InventoryLeftTabPrompt.gameObject.SetActive(inventoryMode == InventoryMode.InventoryModeAllGiftItems);
            InventoryRightTabPrompt.gameObject.SetActive(inventoryMode == InventoryMode.InventoryModeAllGiftItems);
        }

        void RemoveUnusedTabs(InventoryMode inventoryMode)
        {
            // An unlisted mode leaves the tab visibility as it was.
            switch (inventoryMode)
            {
                case InventoryMode.InventoryModeAllGiftItems:
                    AllItemsTab.gameObject.SetActive(true);
                    MagicItemsTab.gameObject.SetActive(true);
                    TalismansTab.gameObject.SetActive(true);
                    CraftingTab.gameObject.SetActive(true);
                    break;
                case InventoryMode.InventoryModeMagicItems:
                    AllItemsTab.gameObject.SetActive(false);
                    MagicItemsTab.gameObject.SetActive(true);
                    TalismansTab.gameObject.SetActive(false);
                    CraftingTab.gameObject.SetActive(false);
                    break;
                case InventoryMode.InventoryModeTalismans:
                    AllItemsTab.gameObject.SetActive(false);
                    MagicItemsTab.gameObject.SetActive(false);
                    TalismansTab.gameObject.SetActive(true);
                    CraftingTab.gameObject.SetActive(false);
                    break;
                case InventoryMode.InventoryModeCrafting:
                    AllItemsTab.gameObject.SetActive(false);
                    MagicItemsTab.gameObject.SetActive(false);
                    TalismansTab.gameObject.SetActive(false);
                    CraftingTab.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }
        }

    }
}

/*
 * Runs the crafting screen where the player fills one ore slot and up to three enhancement slots
 * for a chosen weapon blueprint, and then forges the weapon. ResetMenu must run first: it stores
 * the player and the blueprint that almost every other method dereferences, and it builds the slot
 * cells through PopulateTemplate. After that, componentSelectionState drives OnSelect and OnCancel
 * through a small state machine. The screen moves between slot columns, where the player picks
 * which slot to change, and inventory tables, where the player picks the item to put into that
 * slot. Craft consumes the slotted materials and may grant blessings from world flags and the
 * forge type. It then posts a persistent craft event carrying a WeaponData. While the confirmation
 * dialog is open, isAskingForConfirmation blocks most input handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using engine.helpers;
using engine.events.messages;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.utils;
using yaga.code.game.user_data;
using yaga.code.game.ui;
using yaga.code.game.items;
using yaga.code.game.user_data.data;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.scriptableobjects;
using yaga.code.game.behaviours;
using yaga.code.game.services.game_systems;
using yaga.code.game.user_data.states;

namespace yaga.code.game
{
    /// <summary>
    /// Both inventory tables receive this object as their InventoryDelegate through ResetMenu.
    /// Their cells therefore call the overrides below to report hovers, highlights and clicks, and
    /// to ask whether an ore or enhancement is already slotted.
    /// </summary>
    public class ComponentsSelectionManager : InventoryDelegate
    {
        [Header("Crafting Manager")] 
        public CraftingMenuManager CraftingManager;
        public CraftingConfirmationManager CraftingConfirmationManager;
        
        [Header("Table Managers")] 
        public InventoryTableViewManager OreTableManager;
        public InventoryTableViewManager EnhancementsTableManager;

        [Header("Navigation Controllers")] 
        public UINavigationController OreNavigationController;
        public UINavigationController EnhancementsNavigationController;

        [Header("Navigation Items")] 
        public GameObject OreNavigationItem;
        public GameObject EnhancementsNavigationItem;

        [Header("Action Prompts")] 
        public ControllerAwarePrompt SelectActionPrompt;
        public ControllerAwarePrompt CancelActionPrompt;
        public ControllerAwarePrompt CraftActionPrompt;
        
        [Header("Blueprint Slots")]
        public Image SelectedBlueprintSlotThumbnail;
        
        [Header("Result")]
        public GameObject ResultsContainer;
        public Image ResultThumbnail;
        public TextMeshProUGUI BlueprintName;
        public TextMeshProUGUI BlueprintType;
        public TextMeshProUGUI BlueprintDescription;        
        public GameObject EnhancementSlotsContainer;
        public GameObject ItemEnhancementDefinitionCell;

        [Header("Inventory")] 
        public GameObject InvetoryContainer;
        
        [Header("Currently Equiped")] 
        public GameObject CurrentEquippedContainer;
        public Image CurrentlyEquippedItemThumbnail;
        public TextMeshProUGUI EquipedItemName;
        public TextMeshProUGUI EquipedItemType;
        public TextMeshProUGUI EquipedItemDescription;

        [Header("Currently Selected")] 
        public GameObject CurrentSelectedContainer;
        public Image CurrentlySelectedItemThumbnail;
        public TextMeshProUGUI SelectedItemName;
        public TextMeshProUGUI SelectedItemType;
        public TextMeshProUGUI SelectedItemDescription;

        /// <summary>
        /// Set only by ShowCraftingConfirmation and cleared by HideCraftingConfirmation. While it
        /// is true, OnSelect, OnCancel, OnCraftConfirmation and OnLeftNavigation return at once.
        /// </summary>
        private bool isAskingForConfirmation;
        /// <summary>
        /// Assigned only in ResetMenu. UpdateResultDescription, PopulateTemplate and Craft
        /// dereference it, so ResetMenu has to run before any of them.
        /// </summary>
        private WeaponDefinition weaponDef;

        
        /// <summary>
        /// Assigned only in ResetMenu. It is used to bind prompts, to remove crafted materials, to
        /// grant blessings and to read the last active controller's name.
        /// </summary>
        private PlayerController playerController;
        
        /// <summary>
        /// ResetMenu sets this to Default, which matches no case in OnSelect or OnCancel. Select
        /// and Cancel therefore do nothing until a slot cell gains focus and OnOreSlotSelected or
        /// OnEnhancementSlotSelected sets a slot state.
        /// </summary>
        private ComponentSelectionState componentSelectionState;
        /// <summary>
        /// The slot cell that most recently gained focus. When an inventory choice is committed,
        /// OnSelect writes the chosen item into this cell through MaterialSelected.
        /// </summary>
        private UINavigationElementSelectedMaterial currentSelectedSlot;
        /// <summary>
        /// The last item highlighted in an inventory table through OreCellSelected or
        /// EnhancementCellSelected. MouseExit restores the description panel to this item once a
        /// hover ends.
        /// </summary>
        private Item currentlySelectedMaterial;
        
        /// <summary>
        /// Both slot controllers send left and right navigation to the same two handlers, which
        /// move focus between the ore column and the enhancement column. The three prompts route to
        /// the select, cancel and craft handlers.
        /// </summary>
        private void Start()
        {
            OreNavigationController.OnLeftNavigation += OnLeftNavigation;
            OreNavigationController.OnRightNavigation += OnRightNavigation;
            EnhancementsNavigationController.OnLeftNavigation += OnLeftNavigation;
            EnhancementsNavigationController.OnRightNavigation += OnRightNavigation;

            SelectActionPrompt.OnUserAction += OnSelect;
            CancelActionPrompt.OnUserAction += OnCancel;
            CraftActionPrompt.OnUserAction += OnCraftConfirmation;
        }

        /// <summary>
        /// Removes each handler that Start added, matching them one for one.
        /// </summary>
        private void Destroy()
        {
            OreNavigationController.OnLeftNavigation -= OnLeftNavigation;
            OreNavigationController.OnRightNavigation -= OnRightNavigation;
            EnhancementsNavigationController.OnLeftNavigation -= OnLeftNavigation;
            EnhancementsNavigationController.OnRightNavigation -= OnRightNavigation;

            SelectActionPrompt.OnUserAction -= OnSelect;
            CancelActionPrompt.OnUserAction -= OnCancel;
            CraftActionPrompt.OnUserAction -= OnCraftConfirmation;
        }

        private void Update()
        {
        }

        /// <summary>
        /// Runs when the ore slot cell gains focus. The state changes so the next Select opens the
        /// ore inventory, and the slotted ore appears in the equipped panel. That ore may be null,
        /// in which case the panel is cleared.
        /// </summary>
        private void OnOreSlotSelected(UINavigationElementSelectedMaterial cell)
        {
            componentSelectionState = ComponentSelectionState.ComponentSelectionStateSelectOreSlot;
            UpdateEquipedItemDescription(cell.RepresentedItem, "Inventory.ItemType.Ore");

            // The identity check keeps a cell that is selected again from being deselected right
            // after it gains focus.
            if (currentSelectedSlot != null && currentSelectedSlot != cell)
            {
                currentSelectedSlot.Deselected();
            }

            currentSelectedSlot = cell;

            // Clearing the other column's highlights means only one column ever shows a
            // highlighted cell.
            EnhancementsNavigationController.DeselectAllHighlightedButtons();

        }

        /// <summary>
        /// This mirrors OnOreSlotSelected for an enhancement slot. It arms the enhancement
        /// inventory for the next Select and clears the highlights in the ore column.
        /// </summary>
        private void OnEnhancementSlotSelected(UINavigationElementSelectedMaterial cell)
        {
            componentSelectionState = ComponentSelectionState.ComponentSelectionStateSelectEnhancementSlot;
            UpdateEquipedItemDescription(cell.RepresentedItem, "Inventory.ItemType.Enhancement");

            if (currentSelectedSlot != null && currentSelectedSlot != cell)
            {
                currentSelectedSlot.Deselected();
            }

            currentSelectedSlot = cell;

            OreNavigationController.DeselectAllHighlightedButtons();
            
        }

        /// <summary>
        /// In a slot state this opens the matching inventory table, resetting that table first. In
        /// an inventory state it commits the highlighted table entry into the focused slot and
        /// returns to slot selection. For example, in NavigateOresInventory with id "x" highlighted
        /// and not yet in the ore slot, the item is fetched by id, written into currentSelectedSlot
        /// and shown in the result list, and the state becomes SelectOreSlot again.
        /// </summary>
        private void OnSelect(ControllerAwarePrompt sender)
        {
            if (isAskingForConfirmation)
            {
                return;
            }

            switch (componentSelectionState)
            {
                case ComponentSelectionState.ComponentSelectionStateSelectOreSlot:
                    // player gonna change the ore equiped
                    OreTableManager.ResetMenu(playerController, this);
                    PrepareForOreInventorySelection();
                    break;
                case ComponentSelectionState.ComponentSelectionStateSelectEnhancementSlot:
                    // player gonna change an enhancement equiped
                    EnhancementsTableManager.ResetMenu(playerController, this);
                    PrepareForEnhancementInventorySelection();
                    break;
                case ComponentSelectionState.ComponentSelectionStateNavigateOresInventory:
                    // player is trying to select something to be equipped gonna change the ore equiped
                    if (OreTableManager.CurrentSelectionID != string.Empty && !OreIsEquipped(OreTableManager.CurrentSelectionID))
                    {
                        // let's see if we can equip an ore...
                        Item result = Globals.Content.Items.GetById(OreTableManager.CurrentSelectionID);
                        // This has to come before UpdateResultDescription, because that method
                        // reads each slot cell's RepresentedItem to rebuild the result list.
                        currentSelectedSlot.MaterialSelected(result);
                        UpdateResultDescription();
                        UpdateEquipedItemDescription(result, "Inventory.ItemType.Ore");
                        PrepareForOreSlotSelection();
                        InvetoryContainer.SetActive(false);
                        ResultsContainer.SetActive(true);
                        // Only the ore branch enables the craft prompt. A filled ore slot is what
                        // OnCraftConfirmation and Craft require.
                        CraftActionPrompt.EnablePrompt(true);
                    }
                    break;
                case ComponentSelectionState.ComponentSelectionStateNavigateEnhancementsInventory:
                    // player gonna change an enhancement equiped
                    if (EnhancementsTableManager.CurrentSelectionID != string.Empty && !EnhancementIsEquipped(EnhancementsTableManager.CurrentSelectionID) && EnhancementIsAvailableForWeapon(EnhancementsTableManager.CurrentSelectionID))
                    {
                        // let's see if we can equip an enhancement...
                        Item result = Globals.Content.Items.GetById(EnhancementsTableManager.CurrentSelectionID);
                        currentSelectedSlot.MaterialSelected(result);
                        UpdateResultDescription();
                        UpdateEquipedItemDescription(result, "Inventory.ItemType.Enhancement");
                        PrepareForEnhancementSlotSelection();
                        InvetoryContainer.SetActive(false);
                        ResultsContainer.SetActive(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Entry point for a UI button. It passes a null sender, which OnCancel never reads.
        /// </summary>
        public void OnCancelClick()
        {
            OnCancel(null);
        }

        /// <summary>
        /// From a slot state this leaves for blueprint choice through CraftingManager. From an
        /// inventory state it closes the table and returns to the matching slot column, leaving
        /// every slot as it was. In the Default state nothing happens.
        /// </summary>
        private void OnCancel(ControllerAwarePrompt sender)
        {
            if (isAskingForConfirmation)
            {
                return;
            }
            
            switch (componentSelectionState)
            {
                case ComponentSelectionState.ComponentSelectionStateSelectOreSlot:
                    CraftingManager.GoToBlueprintChoice();
                    break;
                case ComponentSelectionState.ComponentSelectionStateSelectEnhancementSlot:
                    CraftingManager.GoToBlueprintChoice();
                    break;
                case ComponentSelectionState.ComponentSelectionStateNavigateOresInventory:
                    PrepareForOreSlotSelection();
                    break;
                case ComponentSelectionState.ComponentSelectionStateNavigateEnhancementsInventory:
                    PrepareForEnhancementSlotSelection();
                    break;
            }
        }
        
        /// <summary>
        /// Entry point for a UI button. It takes the same path as the craft prompt, including the
        /// early exit while the dialog is open.
        /// </summary>
        public void OnCraftClick()
        {
            OnCraftConfirmation(null);
        }
        
        /// <summary>
        /// Entry point for a UI button, acting as a Select press in the current state.
        /// </summary>
        public void OnSelectClick()
        {
            OnSelect(null);
        }
        
        /// <summary>
        /// First the dialog is hidden. Then, if the ore slot is filled, one unit of each slotted
        /// material is consumed, blessings are rolled and granted, forge-specific extras are added,
        /// and a WeaponData is posted. If the ore slot is empty, only the hide takes effect, and
        /// the player is back on the slot screen.
        /// </summary>
        public void Craft()
        {
            HideCraftingConfirmation();
            
            // The ore column holds a single element, the one PopulateTemplate added, so index 0 is
            // always the ore slot.
            UINavigationElementSelectedMaterial ore = OreNavigationController.UIElements[0] as UINavigationElementSelectedMaterial;
            if (ore.RepresentedItem != null)
            {
                string oreName = ore.RepresentedItem.name;
                // The item's name acts as its inventory id. It is the same key that OreIsEquipped
                // and EnhancementIsEquipped compare against. One unit is removed.
                YagaGame.CurrentGame.Player.Inventory.RemoveItem(oreName, playerController.Entity, 1);
                
                List<string> enhancements = new List<string>();
                List<string> specialEnhancements = new List<string>();
                
                // Only unlocked slots are in UIElements, because locked cells are never added. The
                // list length therefore equals the number of unlocked slots, and empty slots keep
                // their position as string.Empty. For example, with two unlocked slots and only
                // the second filled, the list is ["", "x"].
                foreach (UINavigationElementSelectedMaterial enhancementCell in EnhancementsNavigationController.UIElements)
                {
                    string enhancementName = enhancementCell.RepresentedItem == null ? string.Empty : enhancementCell.RepresentedItem.name;
                    enhancements.Add(enhancementName);
                    YagaGame.CurrentGame.Player.Inventory.RemoveItem(enhancementName, playerController.Entity, 1);
                }
                
                // Each of the five rune flags that has the state "true" makes its own independent
                // Chance01(0.3f) roll for the matching blessing. A blessing the player already has
                // is skipped, and several blessings can be granted by one craft.
                WorldFlags worldFlags = YagaGame.CurrentGame.WorldFlags;
                if (worldFlags.FlagHasState("anvil_upgrade_rune_chernobog", "true"))
                {
                    if (MathHelpers.Chance01(0.3f) && !YagaGame.CurrentGame.Player.Charms.HasBlessing("blessing_chernobog"))
                    {
                        Globals.Instance.GameActions.AddBlessing(playerController.Entity, "blessing_chernobog");
                    }
                }
                
                if (worldFlags.FlagHasState("anvil_upgrade_rune_dazbog", "true"))
                {
                    if (MathHelpers.Chance01(0.3f) && !YagaGame.CurrentGame.Player.Charms.HasBlessing("blessing_dazbog"))
                    {
                        Globals.Instance.GameActions.AddBlessing(playerController.Entity, "blessing_dazbog");
                    }
                }
                
                if (worldFlags.FlagHasState("anvil_upgrade_rune_perun", "true"))
                {
                    if (MathHelpers.Chance01(0.3f) && !YagaGame.CurrentGame.Player.Charms.HasBlessing("blessing_perun"))
                    {
                        Globals.Instance.GameActions.AddBlessing(playerController.Entity, "blessing_perun");
                    }
                }
                
                if (worldFlags.FlagHasState("anvil_upgrade_rune_svarog", "true"))
                {
                    if (MathHelpers.Chance01(0.3f) && !YagaGame.CurrentGame.Player.Charms.HasBlessing("blessing_svarog"))
                    {
                        Globals.Instance.GameActions.AddBlessing(playerController.Entity, "blessing_svarog");
                    }
                }
                
                if (worldFlags.FlagHasState("anvil_upgrade_rune_veles", "true"))
                {
                    if (MathHelpers.Chance01(0.3f) && !YagaGame.CurrentGame.Player.Charms.HasBlessing("blessing_veles"))
                    {
                        Globals.Instance.GameActions.AddBlessing(playerController.Entity, "blessing_veles");
                    }
                }
                
                // The golden forge grants blessing_svarog when it is missing. The HasBlessing
                // check stops a second grant if the rune roll above already gave it. It also adds
                // four fixed special enhancements on top of what the player slotted.
                if (CraftingManager.ForgeType == ForgeType.ForgeTypeGolden)
                {
                        if (!YagaGame.CurrentGame.Player.Charms.HasBlessing("blessing_svarog"))
                        {
                            Globals.Instance.GameActions.AddBlessing(playerController.Entity, "blessing_svarog");
                        }
                        
                        specialEnhancements.Add("enhancement_weapon_almost_unbreakable");
                        specialEnhancements.Add("enhancement_arrow_head");
                        specialEnhancements.Add("enhancement_hot_stone");
                        specialEnhancements.Add("enhancement_ice_shard");
                }
                
                // The ancient forge does the same with blessing_chernobog and two special
                // enhancements. A single ForgeType value cannot match both checks, so at most one
                // forge bonus applies.
                if (CraftingManager.ForgeType == ForgeType.ForgeTypeAncient)
                {
                    if (!YagaGame.CurrentGame.Player.Charms.HasBlessing("blessing_chernobog"))
                    {
                        Globals.Instance.GameActions.AddBlessing(playerController.Entity, "blessing_chernobog");
                    }
                    specialEnhancements.Add("enhancement_iron_nails");
                    specialEnhancements.Add("enhancement_rotten_meat");
                }
                

                // The crafted weapon is described entirely by the blueprint name, the ore name,
                // the per-slot enhancement names and the forge extras. The event handlers receive
                // nothing else from this screen.
                WeaponData data = new WeaponData(weaponDef.name, oreName, enhancements, specialEnhancements);

                YagaBusSystem eventSystem = Globals.Instance.Events;
                
                // The enum value is cast to int to serve as the message id on the bus. Building
                // the weapon itself is left to whoever handles this event.
                eventSystem.PostPersistentEvent((int)BusSystemMessages.BusSystemMEssagesCraftItem, new CraftWeaponEventArgs { Weapon = data });

                // The screen returns to blueprint choice first and is then hidden for the crafting
                // animation.
                CraftingManager.GoToBlueprintChoice();
                CraftingManager.HideCraftingScreenForAnimation();
            }
            
        }
        
        /// <summary>
        /// A craft press opens the confirmation dialog only when the ore slot holds an item.
        /// Without an ore, the press has no effect.
        /// </summary>
        private void OnCraftConfirmation(ControllerAwarePrompt sender)
        {
            if (isAskingForConfirmation)
            {
                return;
            }
            
            UINavigationElementSelectedMaterial ore = OreNavigationController.UIElements[0] as UINavigationElementSelectedMaterial;
            if (ore.RepresentedItem != null)
            {
                ShowCraftingConfirmation();
            }
        }

        /// <summary>
        /// Re-enables all three prompts and both slot controllers. Callers that need only one
        /// column active, such as ResetMenu, must set the controllers after calling this method.
        /// </summary>
        public void HideCraftingConfirmation()
        {
            isAskingForConfirmation = false;
            CraftingConfirmationManager.gameObject.SetActive(false);
            SelectActionPrompt.enabled = true;
            CancelActionPrompt.enabled = true;
            CraftActionPrompt.enabled = true;
            OreNavigationController.enabled = true;
            EnhancementsNavigationController.enabled = true;
        }
        
        /// <summary>
        /// Disabling both controllers and all prompts leaves the dialog as the only live input. The
        /// flag additionally gates handlers that can still fire from events.
        /// </summary>
        public void ShowCraftingConfirmation()
        {
            isAskingForConfirmation = true;
            CraftingConfirmationManager.gameObject.SetActive(true);
            OreNavigationController.enabled = false;
            EnhancementsNavigationController.enabled = false;
            SelectActionPrompt.enabled = false;
            CancelActionPrompt.enabled = false;
            CraftActionPrompt.enabled = false;
        }
        
        /// <summary>
        /// With only two columns, moving left switches to the other one. Only the column being left
        /// has its highlights cleared. If neither controller is active and enabled, which also
        /// requires its GameObject to be active, the enhancement column gets focus.
        /// </summary>
        private void OnLeftNavigation()
        {
            if (isAskingForConfirmation)
            {
                return;
            }
            
            if (OreNavigationController.isActiveAndEnabled)
            {
                OreNavigationController.DeselectAllHighlightedButtons();
                OreNavigationController.enabled = false;
                EnhancementsNavigationController.enabled = true;
                return;
            }

            if (EnhancementsNavigationController.isActiveAndEnabled)
            {
                OreNavigationController.enabled = true;
                EnhancementsNavigationController.DeselectAllHighlightedButtons();

                EnhancementsNavigationController.enabled = false;
                return;
            }
            
            OreNavigationController.enabled = false;
            EnhancementsNavigationController.enabled = true;
        }

        /// <summary>
        /// Performs the same toggle as OnLeftNavigation, so either direction moves focus to the
        /// other column.
        /// </summary>
        private void OnRightNavigation()
        {
            if (OreNavigationController.isActiveAndEnabled)
            {
                OreNavigationController.enabled = false;
                EnhancementsNavigationController.enabled = true;
                OreNavigationController.DeselectAllHighlightedButtons();
                return;
            }

            if (EnhancementsNavigationController.isActiveAndEnabled)
            {
                OreNavigationController.enabled = true;
                EnhancementsNavigationController.enabled = false;
                EnhancementsNavigationController.DeselectAllHighlightedButtons();
                return;
            }
           
            OreNavigationController.enabled = false;
            EnhancementsNavigationController.enabled = true;
        }

        /// <summary>
        /// Called for each blueprint the player chooses. The CraftingManager parameter hides the
        /// field of the same name inside this method only. PopulateTemplate and Craft read
        /// ForgeType from the field. PopulateTemplate must run before UpdateResultDescription,
        /// because the result list reads OreNavigationController.UIElements[0], and
        /// PopulateTemplate creates that element.
        /// </summary>
        public void ResetMenu(CraftingMenuManager CraftingManager, PlayerController PlayerController, WeaponDefinition WeaponDef)
        {
            playerController = PlayerController;
            weaponDef = WeaponDef;
            SelectActionPrompt.SetPlayerController(playerController, 0.0f);
            CancelActionPrompt.SetPlayerController(playerController, 0.0f);
            CraftActionPrompt.SetPlayerController(playerController, 0.0f);
            componentSelectionState = ComponentSelectionState.ComponentSelectionStateDefault;
            CraftingConfirmationManager.ResetMenu(playerController, this);
            EnhancementsTableManager.ResetMenu(playerController, this);
            OreTableManager.ResetMenu(playerController, this);
            HideCraftingConfirmation();
            
            PopulateTemplate();
            UpdateResultDescription();
            
            // With mouse or keyboard, the select prompt's button is hidden. Clicks on slot cells
            // reach OnSelect through OnOreSlotClicked and OnEnhancementSlotClicked instead.
            string lastActiveController = playerController.GetLastActiveController().name;
            
            if (lastActiveController == "Mouse" || lastActiveController == "Keyboard") 
            {
                SelectActionPrompt.AssociatedButton.SetActive(false);
            }
                
            InvetoryContainer.SetActive(false);
            ResultsContainer.SetActive(true);
            // The craft prompt stays hidden until a slot screen is prepared with an ore in place;
            // see PrepareForOreSlotSelection.
            CraftActionPrompt.gameObject.SetActive(false); 
            // HideCraftingConfirmation enabled both controllers, so these two lines narrow focus
            // to the ore column.
            OreNavigationController.enabled = true;
            EnhancementsNavigationController.enabled = false;
        }

        public void UpdateEquipedMaterialDescription(Item item)
        {
        }

        public void UpdateSelectedMaterialDescription(Item item)
        {
        }

        /// <summary>
        /// Fills the result panel and the blueprint slot thumbnail from weaponDef. A Primary weapon
        /// type is labelled Hammer and any other type Tool. The method then rebuilds the
        /// per-material lines, and it runs again after every slot change.
        /// </summary>
        public void UpdateResultDescription()
        {
            string weaponSpriteID = weaponDef.GetBlueprintSpriteId();
            ContentLibrary contentLibrary = Globals.Instance.ContentLibrary;
            Sprite weaponSprite = contentLibrary.WeaponSprites.GetById(weaponSpriteID);
            string weaponTypeKey = weaponDef.WeaponType == WeaponType.Primary ? "Inventory.ItemType.Hammer" : "Inventory.ItemType.Tool";
            ResultThumbnail.sprite = weaponSprite;
            SelectedBlueprintSlotThumbnail.sprite = weaponSprite;
            BlueprintName.text = weaponDef.GetDisplayName();
            BlueprintType.text = LocalizedStrings.GetString(weaponTypeKey);
            BlueprintDescription.text = weaponDef.GetDescription();
            AddWeaponEnhancementsDescriptions();
        }

        /// <summary>
        /// Old cells are removed before new ones are added: the ore line first, then each filled
        /// enhancement slot in slot order. GameObject.Destroy takes effect at the end of the frame,
        /// so the old children are still present during this loop.
        /// </summary>
        private void AddWeaponEnhancementsDescriptions()
        {
            foreach (Transform t in EnhancementSlotsContainer.transform)
            {
                GameObject.Destroy(t.gameObject);
            }

            UINavigationElementSelectedMaterial ore = OreNavigationController.UIElements[0] as UINavigationElementSelectedMaterial;
            if (ore.RepresentedItem != null)
            {
                // Only the ore cell passes the blueprint's name id, so the ore's hint is the
                // weapon-specific one and enhancement cells show their plain DisplayHint.
                CreateWeaponEhancementCell(ore.RepresentedItem, weaponDef.GetNameId());
            }
            
            foreach (UINavigationElementSelectedMaterial enhancementCell in EnhancementsNavigationController.UIElements)
            {
                if (enhancementCell.RepresentedItem != null)
                {
                    CreateWeaponEhancementCell(enhancementCell.RepresentedItem);
                }
            }
        }
        
        /// <summary>
        /// A null weaponId selects DisplayHint; any other value selects GetWeaponisedDisplayHint
        /// for that weapon.
        /// </summary>
        private void CreateWeaponEhancementCell(Item representedItem, string weaponId = null) 
        {
            GameObject cellGameObject = GameObject.Instantiate(ItemEnhancementDefinitionCell);
            // Passing false to SetParent keeps the prefab's local layout instead of its world
            // position, so the cell fits the container's layout.
            cellGameObject.transform.SetParent(EnhancementSlotsContainer.transform, false);
            EhancementProperty ehancementProperty = cellGameObject.GetComponent<EhancementProperty>();
            ehancementProperty.EnhancementThumbnail.enabled = true;
            ehancementProperty.EnhancementThumbnail.sprite = representedItem.UISprite;
            ehancementProperty.EnhancementDescription.text = weaponId != null ? representedItem.GetWeaponisedDisplayHint(weaponId) :  representedItem.DisplayHint;
        }
        
        /// <summary>
        /// Builds one ore slot and three enhancement slot cells. Upgrade flags 1, 2 and 3 are
        /// checked in order, so the highest one present wins. The ancient forge raises the count to
        /// at least 2 and the golden forge to at least 3, and the result is then capped by the
        /// blueprint's NumberOfSlots. For example: only flag 1, ancient forge, and a one-slot
        /// blueprint gives 1, then max(1,2)=2, then min(2,1)=1, so one slot is unlocked and two are
        /// locked.
        /// </summary>
        private void PopulateTemplate()
        {
            // The new ore cell has no parent while the clearing loop runs, so the loop only
            // destroys the cells left over from an earlier ResetMenu.
            GameObject cellGameObject = GameObject.Instantiate(OreNavigationItem);
            UINavigationElementSelectedMaterial navigationElement = cellGameObject.GetComponent<UINavigationElementSelectedMaterial>();
            navigationElement.OnCellSelected += OnOreSlotSelected;
            navigationElement.OnCellClicked += OnOreSlotClicked;
            
            foreach (Transform t in OreNavigationController.transform)
            {
                GameObject.Destroy(t.gameObject);
            }
            navigationElement.transform.SetParent(OreNavigationController.transform, false);
            
            OreNavigationController.ResetNavigationController();
            // Other methods read UIElements[0] as the ore slot, so this cell must be the first
            // element after the reset.
            OreNavigationController.UIElements.Add(navigationElement);

            foreach (Transform t in EnhancementsNavigationController.transform)
            {
                GameObject.Destroy(t.gameObject);
            }
            
            EnhancementsNavigationController.ResetNavigationController();
            
            int numOfEnhancementSlots = 0;
            WorldFlags flags = YagaGame.CurrentGame.WorldFlags;
            if (flags.HasFlag("anvil_upgrade_enhancements_1"))
            {
                numOfEnhancementSlots = 1;
            }
            if (flags.HasFlag("anvil_upgrade_enhancements_2"))
            {
                numOfEnhancementSlots = 2;
            }
            if (flags.HasFlag("anvil_upgrade_enhancements_3"))
            {
                numOfEnhancementSlots = 3;
            }
            
            if (CraftingManager.ForgeType == ForgeType.ForgeTypeAncient)
            {
                numOfEnhancementSlots = Mathf.Max(numOfEnhancementSlots, 2);
            }
            if (CraftingManager.ForgeType == ForgeType.ForgeTypeGolden)
            {
                numOfEnhancementSlots = Mathf.Max(numOfEnhancementSlots, 3);
            }
            
            int maxNumOfEnhancement = Mathf.Min(numOfEnhancementSlots, weaponDef.NumberOfSlots);
            
            // Three cells are always drawn. Only the first maxNumOfEnhancement cells get handlers
            // and join UIElements. The rest are locked and visible, but Craft,
            // EnhancementIsEquipped and the result list all ignore them.
            for (int i = 0 ; i < 3 ; ++i)
            {
                GameObject enhancementSlotCellGameObject = GameObject.Instantiate(EnhancementsNavigationItem);
                UINavigationElementSelectedMaterial enhancementSlotNavigationElement = enhancementSlotCellGameObject.GetComponent<UINavigationElementSelectedMaterial>();
                enhancementSlotNavigationElement.transform.SetParent(EnhancementsNavigationController.transform, false);
                
                if (i < maxNumOfEnhancement)
                {
                    enhancementSlotNavigationElement.OnCellSelected += OnEnhancementSlotSelected;
                    enhancementSlotNavigationElement.OnCellClicked += OnEnhancementSlotClicked;
                    EnhancementsNavigationController.UIElements.Add(enhancementSlotNavigationElement);
                    continue;
                }
                
                enhancementSlotNavigationElement.SetLocked();
            }
            
            
        }

        private void UpdateSlotsNavigationControllers()
        {
        }

        /// <summary>
        /// The hammer, tool, magic item and talisman callbacks, both selected and clicked, do
        /// nothing here, because this screen works only with ores and enhancements.
        /// </summary>
        public override void HammerCellSelected(UINavigationElementInventoryItem cell)
        {
        }

        /// <summary>
        /// Highlighting an ore in the table updates the selected panel and remembers the item, so
        /// MouseExit can restore it after a hover.
        /// </summary>
        public override void OreCellSelected(UINavigationElementInventoryItem cell)
        {
            Item newSelectedOre = Globals.Content.Items.GetById(cell.ItemID);
            currentlySelectedMaterial = newSelectedOre;
            UpdateCurrentSelectedItemDescription(newSelectedOre, "Inventory.ItemType.Ore");
        }

        /// <summary>
        /// The enhancement table's counterpart of OreCellSelected.
        /// </summary>
        public override void EnhancementCellSelected(UINavigationElementInventoryItem cell)
        {
            Item newSelectedEnhancement = Globals.Content.Items.GetById(cell.ItemID);
            currentlySelectedMaterial = newSelectedEnhancement;
            UpdateCurrentSelectedItemDescription(newSelectedEnhancement, "Inventory.ItemType.Enhancement");
        }

        /// <summary>
        /// Clicking a slot cell counts as a Select press in whatever state the last focus change
        /// set.
        /// </summary>
        public void OnOreSlotClicked(UINavigationElementSelectedMaterial ore)
        {
            OnSelect(null);
        }

        public void OnEnhancementSlotClicked(UINavigationElementSelectedMaterial enhancement)
        {
            OnSelect(null);
        }

        public override void ToolCellSelected(UINavigationElementInventoryItem cell)
        {
        }

        public override void MagicItemCellSelected(UINavigationElementInventoryItem cell)
        {
            
        }
        
        public override void TalismanCellSelected(UINavigationElementInventoryItem cell)
        {
        }

        /// <summary>
        /// When the placeholder entry is highlighted, the selected panel is cleared through its
        /// null-item path.
        /// </summary>
        public override void PlaceholderCellSelected()
        {
            UpdateCurrentSelectedItemDescription(null, string.Empty);
        }

        /// <summary>
        /// The click is forwarded without checks. OnSelect itself refuses an ore that is already
        /// slotted and anything in a non-inventory state.
        /// </summary>
        public override void OreCellClicked(string oreID)
        {
            OnSelect(null);
        }

        /// <summary>
        /// Enhancements are checked here for being slotted. OnSelect repeats that check and also
        /// tests whether the blueprint accepts the enhancement.
        /// </summary>
        public override void EnhancementCellClicked(string enhancementID)
        {
            if (!EnhancementIsEquipped(enhancementID))
            {
                OnSelect(null);
            }
        }

        public override void HammerCellClicked(Weapon hammer)
        {
        }

        public override void ToolCellClicked(Weapon tool)
        {
        }

        public override void MagicItemCellClicked(string magicItemID)
        {
        }

        public override void TalismanCellClicked(string talismanID)
        {
        }

        /// <summary>
        /// Lets the tables ask whether an ore is currently in the ore slot, using the same name
        /// comparison as OnSelect.
        /// </summary>
        public override bool OreIsEquipedInCrafting(string oreID)
        {
            return OreIsEquipped(oreID);
        }

        /// <summary>
        /// Lets the tables ask whether an enhancement is already in an unlocked slot.
        /// </summary>
        public override bool EnhancementIsEquipedInCrafting(string enhancementID)
        {
            return EnhancementIsEquipped(enhancementID);
        }

        private void UpdateUIState()
        {
            switch (componentSelectionState)
            {
                case ComponentSelectionState.ComponentSelectionStateSelectOreSlot:
                    // player gonna change the ore equiped
                    break;
                case ComponentSelectionState.ComponentSelectionStateSelectEnhancementSlot:
                    // player gonna change an enhancement equiped
                    break;
                case ComponentSelectionState.ComponentSelectionStateNavigateOresInventory:
                    // player is trying to select something to be equipped gonna change the ore equiped
                    break;
                case ComponentSelectionState.ComponentSelectionStateNavigateEnhancementsInventory:
                    // player gonna change an enhancement equiped
                    break;
            }
        }
        
        /// <summary>
        /// A linear scan of the unlocked slots, matching on item name. Empty slots and nameless
        /// items are skipped, so an empty id never matches. For example, slots [null, "x"] and the
        /// query "x" return true.
        /// </summary>
        private bool EnhancementIsEquipped(string enhancementID)
        {
            foreach (UINavigationElementSelectedMaterial cell in EnhancementsNavigationController.UIElements)
            {
                if (cell.RepresentedItem != null && cell.RepresentedItem.name != string.Empty &&  enhancementID == cell.RepresentedItem.name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The same scan over the ore column, which holds its single slot.
        /// </summary>
        private bool OreIsEquipped(string oreID)
        {
            foreach (UINavigationElementSelectedMaterial cell in OreNavigationController.UIElements)
            {
                if (cell.RepresentedItem != null && cell.RepresentedItem.name != string.Empty && oreID == cell.RepresentedItem.name)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A null item hides the thumbnail and blanks every text field; PlaceholderCellSelected
        /// relies on this. Otherwise the type label is looked up through LocalizedStrings from the
        /// given key.
        /// </summary>
        private void UpdateCurrentSelectedItemDescription(Item item, string typeKey)
        {
            CurrentSelectedContainer.SetActive(true);
            if (item == null)
            {
                CurrentlySelectedItemThumbnail.gameObject.SetActive(false);
                SelectedItemName.text = string.Empty;
                SelectedItemType.text = string.Empty;
                SelectedItemDescription.text = string.Empty;
                return;
            }

            CurrentlySelectedItemThumbnail.gameObject.SetActive(true);
            CurrentlySelectedItemThumbnail.sprite = item.UISprite;
            SelectedItemName.text = item.DisplayName;
            SelectedItemType.text = LocalizedStrings.GetString(typeKey);
            SelectedItemDescription.text = item.DisplayHint;
        }

        
        /// <summary>
        /// The equipped panel works the same way. It is fed by slot focus changes and by OnSelect
        /// right after an item is committed.
        /// </summary>
        private void UpdateEquipedItemDescription(Item item, string typeKey)
        {
            CurrentEquippedContainer.SetActive(true);
            if (item == null)
            {
                CurrentlyEquippedItemThumbnail.gameObject.SetActive(false);
                EquipedItemName.text = string.Empty;
                EquipedItemType.text = string.Empty;
                EquipedItemDescription.text = string.Empty;
                return;
            }

            CurrentlyEquippedItemThumbnail.gameObject.SetActive(true);
            CurrentlyEquippedItemThumbnail.sprite = item.UISprite;
            EquipedItemName.text = item.DisplayName;
            EquipedItemType.text = LocalizedStrings.GetString(typeKey);
            EquipedItemDescription.text = item.DisplayHint;
        }

        /// <summary>
        /// Returns to the slot view with the ore column focused, and restores slot interactivity
        /// that was turned off while browsing. The craft prompt is shown exactly when the ore slot
        /// holds an item, and the select button is hidden for mouse and keyboard.
        /// </summary>
        private void PrepareForOreSlotSelection()
        {
            InvetoryContainer.SetActive(false);
            ResultsContainer.SetActive(true);

            OreNavigationController.enabled = true;
            EnhancementsNavigationController.enabled = false;
            
            OreNavigationController.SetAllItemsInteractable(true);
            EnhancementsNavigationController.SetAllItemsInteractable(true);
            
            OreTableManager.gameObject.SetActive(false);
            EnhancementsTableManager.gameObject.SetActive(false);
            
            componentSelectionState = ComponentSelectionState.ComponentSelectionStateSelectOreSlot;
            
            string lastActiveController = playerController.GetLastActiveController().name;
            UINavigationElementSelectedMaterial ore = OreNavigationController.UIElements[0] as UINavigationElementSelectedMaterial;
            CraftActionPrompt.gameObject.SetActive(ore.RepresentedItem != null);
            
            if (lastActiveController == "Mouse" || lastActiveController == "Keyboard") 
            {
                SelectActionPrompt.AssociatedButton.SetActive(false);
            } 
        }

        /// <summary>
        /// Same as PrepareForOreSlotSelection, except that the enhancement column takes focus and
        /// the state becomes SelectEnhancementSlot.
        /// </summary>
        private void PrepareForEnhancementSlotSelection()
        {
            InvetoryContainer.SetActive(false);
            ResultsContainer.SetActive(true);

            OreNavigationController.enabled = false;
            EnhancementsNavigationController.enabled = true;
            
            OreNavigationController.SetAllItemsInteractable(true);
            EnhancementsNavigationController.SetAllItemsInteractable(true);
            
            OreTableManager.gameObject.SetActive(false);
            EnhancementsTableManager.gameObject.SetActive(false);
            componentSelectionState = ComponentSelectionState.ComponentSelectionStateSelectEnhancementSlot;

            string lastActiveController = playerController.GetLastActiveController().name;
            UINavigationElementSelectedMaterial ore = OreNavigationController.UIElements[0] as UINavigationElementSelectedMaterial;
            CraftActionPrompt.gameObject.SetActive(ore.RepresentedItem != null);
                     
            if (lastActiveController == "Mouse" || lastActiveController == "Keyboard") 
            {
                SelectActionPrompt.AssociatedButton.SetActive(false);
            } 
        }

        /// <summary>
        /// Both slot columns are disabled and made non-interactive, so only the ore table takes
        /// input. Auto-scrolling is turned off on both tables and the craft prompt is hidden. For
        /// mouse and keyboard the select button is shown, reversing the hide done in the slot
        /// views.
        /// </summary>
        private void PrepareForOreInventorySelection()
        {
            InvetoryContainer.SetActive(true);
            ResultsContainer.SetActive(false);

            OreNavigationController.enabled = false;
            EnhancementsNavigationController.enabled = false;
            
            OreNavigationController.SetAllItemsInteractable(false);
            EnhancementsNavigationController.SetAllItemsInteractable(false);
            
            OreTableManager.gameObject.SetActive(true);
            EnhancementsTableManager.gameObject.SetActive(false);
            
            OreTableManager.DisableAutoScolling();
            EnhancementsTableManager.DisableAutoScolling();
            
            componentSelectionState = ComponentSelectionState.ComponentSelectionStateNavigateOresInventory;

            string lastActiveController = playerController.GetLastActiveController().name;
            CraftActionPrompt.gameObject.SetActive(false); 
           
            if (lastActiveController == "Mouse" || lastActiveController == "Keyboard") 
            {
                SelectActionPrompt.AssociatedButton.SetActive(true);
            } 
        }

        /// <summary>
        /// The enhancement-table counterpart of PrepareForOreInventorySelection.
        /// </summary>
        private void PrepareForEnhancementInventorySelection()
        {
            InvetoryContainer.SetActive(true);
            ResultsContainer.SetActive(false);

            OreNavigationController.enabled = false;
            EnhancementsNavigationController.enabled = false;
            
            OreNavigationController.SetAllItemsInteractable(false);
            EnhancementsNavigationController.SetAllItemsInteractable(false);
            
            OreTableManager.gameObject.SetActive(false);
            EnhancementsTableManager.gameObject.SetActive(true);
            
            OreTableManager.DisableAutoScolling();
            EnhancementsTableManager.DisableAutoScolling();
            
            componentSelectionState = ComponentSelectionState.ComponentSelectionStateNavigateEnhancementsInventory;
            
            string lastActiveController = playerController.GetLastActiveController().name;         
            CraftActionPrompt.gameObject.SetActive(false); 
            
            if (lastActiveController == "Mouse" || lastActiveController == "Keyboard") 
            {
                SelectActionPrompt.AssociatedButton.SetActive(true);
            } 
        }

        /// <summary>
        /// An unknown id returns false, and so does a missing weaponDef. An enhancement without
        /// restrictions returns true. Otherwise the blueprint must equal one of SupportedWeapons.
        /// For example, with SupportedWeapons [A, B], blueprint B returns true and blueprint C
        /// returns false.
        /// </summary>
        public override bool EnhancementIsAvailableForWeapon(string enhancementID)
        {
            EnhancementDefinition definition = Globals.Content.Enhancements.GetById(enhancementID);
            if (definition == null)
            {
                return false;
            }
            
            if (weaponDef != null)
            {
                if (!definition.HasRestriction)
                {
                    return true;
                }
                
                foreach (WeaponDefinition supportedWeaponDefinition in definition.SupportedWeapons)
                {
                    if (weaponDef.Equals(supportedWeaponDefinition))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Hovering shows the item in the selected panel. Item types other than Ore and Enhancement
        /// keep an empty type key, so their type label is looked up with string.Empty.
        /// </summary>
        public override void MouseEntered(UINavigationElementInventoryItem cell)
        {
            Item item = Globals.Content.Items.GetById(cell.ItemID);
            string typeKey = string.Empty;
            switch (item.Type)
            {
                case Item.ItemType.Ore:
                    typeKey = "Inventory.ItemType.Ore";
                    break;
                case Item.ItemType.Enhancement:
                    typeKey = "Inventory.ItemType.Enhancement";
                    break;
            }
            UpdateCurrentSelectedItemDescription(item, typeKey);
        }

        /// <summary>
        /// Restores the panel to the last highlighted material, using Item's boolean conversion as
        /// the presence test. If there is none, the panel keeps the hovered item's content.
        /// </summary>
        public override void MouseExit(UINavigationElementInventoryItem cell)
        {
            if (currentlySelectedMaterial)
            {
                string typeKey = string.Empty;
            
                switch (currentlySelectedMaterial.Type)
                {
                    case Item.ItemType.Ore:
                        typeKey = "Inventory.ItemType.Ore";
                        break;
                    case Item.ItemType.Enhancement:
                        typeKey = "Inventory.ItemType.Enhancement";
                        break;
                }
                UpdateCurrentSelectedItemDescription(currentlySelectedMaterial, typeKey);
            }
        }

        /// <summary>
        /// Every item and weapon is accepted into the tables. Slotting rules are applied later, at
        /// select time, by OnSelect's checks.
        /// </summary>
        public override bool ShouldAddItem(Item itemToBeAdded)
        {
            return true;
        }

        public override bool ShouldAddWeapon(Weapon itemToBeAdded)
        {
            return true;
        }
    }
}

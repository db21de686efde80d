/*
 * Runs the blueprint page of the crafting flow. PopulateBlueprintsTable builds one navigable cell
 * per weapon in the content library and leaves out locked secondary weapons. Selecting a cell
 * makes its weapon CurrentBlueprint and rebuilds the description panel: text, thumbnail, one
 * placeholder per enhancement slot and one instance per property prefab. Clicking a cell or using
 * the select prompt passes CurrentBlueprint to the crafting manager's component choice, and the
 * close prompt posts CancelCraftingMenu. UpdatePlayerController has to be called before ResetMenu,
 * which asserts that a controller is set and supplies the crafting manager that OnSelect uses.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.scriptableobjects;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.ui;
using yaga.code.game.utils;
using yaga.code.library.base_classes;

namespace yaga.code.game
{
	public class BlueprintsMenuManager : TableViewManager
    {
        [Header("Navigation Controllers")]
        public UINavigationController BlueprintNavigationController;

        [Header("Action Prompts")]
        public ControllerAwarePrompt SelectActionPrompt;
        public ControllerAwarePrompt CloseActionPrompt;

        [Header("Table Cells")]
        public GameObject BlueprintTableCell;
        
        [Header("Table Cells")]
        public GameObject EnhancementSlot;
        public RectTransform EnhancementSlotsContainer;
        
        //Blueprint description
        [Header("Blueprint description")]
        public TextMeshProUGUI BlueprintName;
        public TextMeshProUGUI BlueprintType;
        public TextMeshProUGUI BlueprintDescription;
        public Image           BlueprintThumbnail;
        public TextMeshProUGUI WeaponBackstoryText;
        
        //Weapon Properties
        [Header("Weapon Properties")]
        public RectTransform WeaponPropertiesContainer;

        //Variables
        private WeaponDefinition CurrentBlueprint;
        private PlayerController playerController;
        private CraftingMenuManager craftingManager;

        #region Start/Update
        void Start()
        {   
            // Select Action Prompt
            SelectActionPrompt.OnUserAction += OnSelect;
            
            // Cancel Action Prompt
            CloseActionPrompt.OnUserAction += OnClose;
        }
        
        /// <summary>
        /// Removes the two prompt handlers that Start adds.
        /// </summary>
        void Destroy()
        {
            // Select Action Prompt
            SelectActionPrompt.OnUserAction -= OnSelect;

            // Cancel Action Prompt
            CloseActionPrompt.OnUserAction -= OnClose;
        }

        void Update()
        {
            // Both calls are inherited from TableViewManager.
            UpdateTableView();
            ScrollWheelUpdate();
        }
        #endregion

        #region Setup & Initialisation
        public void ResetMenu(CraftingMenuManager CraftingManager)
        {
            YagaDebug.Assert(playerController != null, "Player controller not found");

            // Resetting before the table is filled means the controller's UIElements holds only
            // the cells added below.
            BlueprintNavigationController.ResetNavigationController();
            
            PopulateBlueprintsTable();
            // OnSelect calls this manager, so no blueprint can be handed on before ResetMenu.
            craftingManager = CraftingManager;
        }

        public void UpdatePlayerController(PlayerController playerController)
        {
            // Update the player controller
            this.playerController = playerController;
            
            SelectActionPrompt.SetPlayerController(playerController, 0f);
            CloseActionPrompt.SetPlayerController(playerController, 0f);
        }
        
        public WeaponDefinition GetCurrentSelectedBlueprintName()
        {
            return CurrentBlueprint;
        }
        
        private void PopulateBlueprintsTable()
        {
            // Clear existing rows
            foreach (Transform child in TableRectTransform)
            {
                Destroy(child.gameObject);
            }
            
            //Iterate all weapons
            foreach (WeaponDefinition weapon in Globals.Instance.ContentLibrary.Weapons.Items)
            {
                // With no current game every weapon counts as unlocked, and demo mode unlocks all
                // of them.
                bool isWeaponUnlocked = true;
                if(YagaGame.CurrentGame != null)
                {
                    isWeaponUnlocked = YagaGame.CurrentGame.WorldFlags.HasFlag(weapon.GetUnlockFlag());
                }

                if (YagaGame.MetaData != null && YagaGame.MetaData.Settings.IsDemoMode)
                    isWeaponUnlocked = true;

                // Primary weapons are always listed; only secondary weapons need their unlock
                // flag.
                if (weapon.WeaponType == WeaponType.Secondary && isWeaponUnlocked == false)
                {
                    continue;
                }
                
                GameObject instance = Instantiate(BlueprintTableCell);
                UINavigationElementBlueprint item = instance.GetComponent<UINavigationElementBlueprint>();

                //1. update weapon Sprite
                string spriteId = weapon.GetBlueprintSpriteId();
                ContentLibrary Library = Globals.Instance.ContentLibrary;
                Sprite weaponBlueprintSprite = Library.WeaponSprites.GetById(spriteId);            
                item.BlueprintThumbnail.sprite = weaponBlueprintSprite;
                
                //2. update weapon name
                item.BlueprintName.text = weapon.GetDisplayName();
                
                item.WeaponDefinition = weapon;
                // Cell events come back here: selecting fills the description panel, and clicking
                // acts like the select prompt.
                item.OnCellSelected += CellSelected;
                item.OnCellDeselected += CellDeselected;
                item.OnCellClicked += CellClicked;
                item.NavController = BlueprintNavigationController;
                item.LayoutGroupRect = TableRectTransform;
                
                item.transform.SetParent(TableRectTransform, false);
                BlueprintNavigationController.UIElements.Add(item);
            }
        }

        #endregion Setup & Initialisation

        #region cell handler
        /// <summary>
        /// A click works like the select prompt, with a null sender.
        /// </summary>
        private void CellClicked(UINavigationElementBlueprint cell)
        {
            OnSelect(null);	
		}

		private void CellSelected(UINavigationElementBlueprint cell)
        {
            CurrentBlueprint = cell.WeaponDefinition;
            // currentCellRectTransform, MouseEnter and MouseExit are inherited from
            // TableViewManager.
            currentCellRectTransform = cell.GetComponent<RectTransform>();
            UpdateBlueprintDescription();
            MouseEnter();
        }
        
        private void CellDeselected(UINavigationElementBlueprint cell)
        {
            MouseExit();
        }
        #endregion

        #region prompt handler
        protected virtual void OnSelect(ControllerAwarePrompt sender)
        {  
			// If no cell has been selected yet, the select action does nothing.
			if(CurrentBlueprint != null)
			{
				craftingManager.GoToComponentsChoice(CurrentBlueprint);	
			}
        }

        protected virtual void OnClose(ControllerAwarePrompt sender)
        {
			//Manage close button call back
			Globals.Instance.Events.PostPersistentEvent(GameEvent.CancelCraftingMenu, null);
		}
        #endregion prompt handler

        #region blueprint description
        private void UpdateBlueprintDescription()
        {
            AddBlueprintDescription();
            AddEnhancementsSlots();
            AddWeaponProperties();
        }
        
        void AddBlueprintDescription()
        {
            string spriteId = CurrentBlueprint.GetBlueprintSpriteId();
            ContentLibrary Library = Globals.Instance.ContentLibrary;
            Sprite blueprintSprite = Library.WeaponSprites.GetById(spriteId);   

            BlueprintThumbnail.sprite = blueprintSprite;
            BlueprintName.text        = CurrentBlueprint.GetDisplayName();

            // Primary weapons are labeled as hammers, all other types as tools.
            string localizedId = CurrentBlueprint.WeaponType == WeaponType.Primary ? "Inventory.ItemType.Hammer" : "Inventory.ItemType.Tool";
            BlueprintType.text        = LocalizedStrings.GetString(localizedId, false, 0);
            BlueprintDescription.text = CurrentBlueprint.GetDescription();
            WeaponBackstoryText.text  = CurrentBlueprint.GetFlavourText();
        }
        
        void AddEnhancementsSlots()
        {
            // Clear existing rows
            foreach (Transform child in EnhancementSlotsContainer)
            {
                Destroy(child.gameObject);
            }
            
            //We need to add gameObjects related to the number of slots chosen
            for (int i = 0; i < CurrentBlueprint.NumberOfSlots; i++)
            {
                GameObject instance = Instantiate(EnhancementSlot);
                instance.transform.SetParent(EnhancementSlotsContainer, false);
            }
        }
        
        void AddWeaponProperties()
        {
            // Clear existing rows
            foreach (Transform child in WeaponPropertiesContainer)
            {
                Destroy(child.gameObject);
            }
            
            // Each property is its own prefab, created fresh whenever the selection changes.
            foreach (GameObject propertyPrefab in CurrentBlueprint.WeaponDefinitionProperties)
            {
                GameObject instance = Instantiate(propertyPrefab);
                instance.transform.SetParent(WeaponPropertiesContainer, false);

                //Even if it is active, not necessary that the Player has it
                WeaponDefinitionProperty propertyScript = instance.GetComponent<WeaponDefinitionProperty>();
                // Properties without a WeaponDefinitionProperty or an action prompt are shown but
                // not linked to the controller.
                if(propertyScript && propertyScript.ActionPrompt)
                {
                    // Uses the controller stored by UpdatePlayerController, so its prompts match
                    // the current input device.
                    propertyScript.ActionPrompt.SetPlayerController(playerController, 0f);
                }
            }
        }

        #endregion blueprint description
    }
}

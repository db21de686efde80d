/*
 * Shows the details panel for one weapon. The panel holds the weapon's image, name, type label and
 * description, a row of slot icons for forged enhancements, and a list of enhancement descriptions
 * that starts with the ore. ResetMenu stores the weapon and the delegate, then rebuilds both
 * containers and the text. Every builder reads currentWeapon, so it must be set first. Closing,
 * whether from the cancel prompt or a click, goes through OnCloseDetails to the delegate's
 * HideDetailsScreen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.game.behaviours;
using yaga.code.game.items;
using yaga.code.game.scriptableobjects.crafting;
using yaga.code.game.ui;
using yaga.code.game.user_data;
using yaga.code.game.utils;

namespace yaga.code.game
{
    public class WeaponDetailsMenuManager : MonoBehaviour
    {
        [Header("Action Prompts")]
        public ControllerAwarePrompt CancelActionPrompt;

        [Header("Containers")]
        public GameObject SmallEnhancementsContainer;
        public GameObject EnhancementSlotsContainer;
        public GameObject ItemEnhancementCell;
        public GameObject ItemEnhancementDefinitionCell;

        [Header("Item Details")]
        public Image SelectedItemThumbnail;
        public TextMeshProUGUI SelectedItemNameText;
        public TextMeshProUGUI SelectedItemTypeText;
        public TextMeshProUGUI SelectedItemDescriptionText;

        /// <summary>
        /// Set by ResetMenu, which must run before any close request.
        /// </summary>
        private DetailsScreenDelegate detailsScreenDelegate;

        private Weapon currentWeapon;

        private void Start()
        {
            this.CancelActionPrompt.OnUserAction += this.OnCloseDetails;
        }

        /// <summary>
        /// Removes the handler that Start added to the cancel prompt.
        /// </summary>
        private void Destroy()
        {
            this.CancelActionPrompt.OnUserAction -= this.OnCloseDetails;
        }

        private void OnCloseDetails(ControllerAwarePrompt sender)
        {
            this.detailsScreenDelegate.HideDetailsScreen();
        }

        /// <summary>
        /// Parameterless entry point for UI click events. OnCloseDetails does not use the sender,
        /// so null is passed.
        /// </summary>
        public void OnCloseDetailsClicked()
        {
            this.OnCloseDetails(null);
        }

        public void ResetMenu(DetailsScreenDelegate detailsScreenDelegate, Weapon weapon, PlayerController playerController)
        {
            this.detailsScreenDelegate = detailsScreenDelegate;
            this.currentWeapon = weapon;

            this.CancelActionPrompt.SetPlayerController(playerController);

            this.AddSmallEnhancements();
            this.AddWeaponEnhancementsDescriptions();

            this.UpdateWeaponDescription();
        }

        private void UpdateWeaponDescription()
        {
            this.SelectedItemThumbnail.sprite = this.currentWeapon.UISprite;
            this.SelectedItemNameText.text = this.currentWeapon.DisplayName;

            // Primary weapons get the hammer label and every other type gets the tool label. The
            // description field shows the definition's display name.
            if (this.currentWeapon.Definition.WeaponType == WeaponType.Primary)
            {
                this.SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Hammer");
            }
            else
            {
                this.SelectedItemTypeText.text = LocalizedStrings.GetString("Inventory.ItemType.Tool");
            }
            this.SelectedItemDescriptionText.text = this.currentWeapon.Definition.GetDisplayName();
        }

        /// <summary>
        /// Creates one cell per slot in NumberOfSlots. Only slots that have a forged enhancement
        /// with a found item get their icon switched on; the rest keep the prefab's icon state.
        /// Example: with 3 slots and one forged item, the first cell shows its icon. Each cell
        /// needs a child named "thumbnail".
        /// </summary>
        private void AddSmallEnhancements()
        {
            // Destroy is deferred, so the old cells briefly coexist with the new ones.
            foreach (Transform child in this.SmallEnhancementsContainer.transform)
            {
                Destroy(child.gameObject);
            }

            for (var i = 0; i < this.currentWeapon.Definition.NumberOfSlots; i++)
            {
                var newCellWrapper = Instantiate(this.ItemEnhancementCell);
                var itemIcon = newCellWrapper.transform.Find("thumbnail").GetComponent<Image>();
                if (i < this.currentWeapon.Data.ForgedEnhancements.Count)
                {
                    var itemDef = Globals.Content.Items.GetById(this.currentWeapon.Data.ForgedEnhancements[i]);
                    if (itemDef != null)
                    {
                        itemIcon.gameObject.SetActive(true);
                        itemIcon.sprite = itemDef.UISprite;
                    }
                }

                newCellWrapper.transform.SetParent(this.SmallEnhancementsContainer.transform, false);
            }
        }

        /// <summary>
        /// The ore cell comes first and receives the weapon's name id, so its text is the
        /// weaponised hint. Forged enhancements follow, capped at NumberOfSlots: with 2 slots and 3
        /// forged entries, only the first two are listed. Items that cannot be found are skipped.
        /// </summary>
        private void AddWeaponEnhancementsDescriptions()
        {
            foreach (Transform child in this.EnhancementSlotsContainer.transform)
            {
                Destroy(child.gameObject);
            }

            var contentDataBase = Globals.Content;

            var oreItem = contentDataBase.Items.GetById(this.currentWeapon.Data.OreId);
            if (oreItem != null)
                this.CreateWeaponEhancementCell(oreItem, this.currentWeapon.Definition.GetNameId());

            for (int i = 0; i < this.currentWeapon.Definition.NumberOfSlots; i++)
            {
                if (i < this.currentWeapon.Data.ForgedEnhancements.Count)
                {
                    var enhancementItem = contentDataBase.Items.GetById(this.currentWeapon.Data.ForgedEnhancements[i]);
                    if (enhancementItem != null)
                        this.CreateWeaponEhancementCell(enhancementItem);
                }
            }
        }

        /// <summary>
        /// With a weaponId the text comes from GetWeaponisedDisplayHint; otherwise it is the item's
        /// plain DisplayHint. The cell is parented with worldPositionStays false so the layout
        /// container positions it.
        /// </summary>
        private void CreateWeaponEhancementCell(Item itemData, string weaponId = null)
        {
            var newEnhancement = Instantiate(this.ItemEnhancementDefinitionCell);
            newEnhancement.transform.SetParent(this.EnhancementSlotsContainer.transform, false);
            EhancementProperty epanelScript = newEnhancement.GetComponent<EhancementProperty>();
            epanelScript.EnhancementThumbnail.enabled = true;
            epanelScript.EnhancementThumbnail.sprite = itemData.UISprite;
            epanelScript.EnhancementDescription.text = weaponId != null ? itemData.GetWeaponisedDisplayHint(weaponId) : itemData.DisplayHint;
        }
    }
}

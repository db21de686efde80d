/*
 * Shows how many charges of the equipped magic item the player holds: as a number, a row of icons,
 * both, or not at all, depending on ItemsCountDisplay. UpdateMagicItemDisplay first sets which
 * containers are visible, then UpdateValue writes the text and rebuilds the icon row. This runs at
 * Start, whenever the mode field changes at runtime, and on interaction-stop or item-counter bus
 * events.
 */
using UnityEngine;
using yaga.code.game.ui;
using UnityEngine.UI;
using TMPro;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.utils;
using DG.Tweening;
using yaga.code.game.behaviours;
using yaga.code.game.items;
using yaga.code.game.enums;

namespace yaga.code.game.ui
{
    public class UIMagicItemCountDisplay : MonoBehaviour
    {
        public ItemsCountDisplay ItemsCountDisplay = ItemsCountDisplay.ItemsCountDisplayNumber;
        public GameObject CountDisplay;
        public Text CountValue;
        public RectTransform QueueStartLocationRectTransform;
        /// <summary>
        /// Last mode applied; Update compares it with the public field to notice changes made at
        /// runtime, such as in the Inspector.
        /// </summary>
        ItemsCountDisplay lastDisplayType;

        /// <summary>
        /// Horizontal spacing, in local units, between consecutive icons in the row.
        /// </summary>
        public float SpriteOffset = 30;

        private const string UniqueName = "ivan_magic_item_count_display";

        private YagaBusSystem.FrameEventCallback UpdateMagicItem_cb;

        void Start()
        {
            UpdateMagicItem_cb = UpdateMagicItem;

            lastDisplayType = ItemsCountDisplay;
            UpdateMagicItemDisplay();
        }

        void Update()
        {
            if (lastDisplayType != ItemsCountDisplay)
            {
                lastDisplayType = ItemsCountDisplay;
                UpdateMagicItemDisplay();
            }

            Globals.Instance.Events.ProcessPersistentEvents(EventType.YagaEvent_IvanStoppedInteractingWith, UniqueName, UpdateMagicItem_cb);
            Globals.Instance.Events.ProcessPersistentEvents(EventType.YagaEventCurrentItemCounter, UniqueName, UpdateMagicItem_cb);

        }
        void UpdateMagicItem(YagaEventArgs eventArgs)
        {
            UpdateMagicItemDisplay();
        }

        public void UpdateMagicItemDisplay()
        {
            var inventory = YagaGame.CurrentGame.Player.Inventory;
            string equipedItem = inventory.EquippedMagicItem;
            // Count stays 0 with no item equipped, which hides the icon row and the number in
            // every mode that would show them.
            int count = 0;
            if (equipedItem != null)
                count = inventory.GetItemCount(equipedItem);

            switch (ItemsCountDisplay)
            {
                case ItemsCountDisplay.ItemsCountDisplayNumber:
                    QueueStartLocationRectTransform.gameObject.SetActive(count == 0 ? false : true);
                    CountDisplay.SetActive(count == 0 ? false : true);
                    break;
                case ItemsCountDisplay.ItemsCountDisplaySprites:
                    QueueStartLocationRectTransform.gameObject.SetActive(count == 0 ? false : true);
                    CountDisplay.SetActive(false);
                    break;
                case ItemsCountDisplay.ItemsCountDisplayMixed:
                    QueueStartLocationRectTransform.gameObject.SetActive(count == 0 ? false : true);
                    CountDisplay.SetActive(count == 0 ? false : true);
                    break;
                // This mode hides both containers, and UpdateValue has no case for it, so nothing
                // is written.
                case ItemsCountDisplay.ItemsCountDisplayNone:
                    CountDisplay.SetActive(false);
                    QueueStartLocationRectTransform.gameObject.SetActive(false);
                    break;
            }

            UpdateValue();
        }

        void UpdateValue()
        {
            var inventory = YagaGame.CurrentGame.Player.Inventory;

            string equipedItem = inventory.EquippedMagicItem;
            // With no equipped item nothing is rebuilt; the containers were already hidden because
            // the count was 0.
            if (equipedItem == null)
                return;

            int count = inventory.GetItemCount(equipedItem);

            switch (ItemsCountDisplay)
            {
                // Number mode still builds a single icon (the default spriteCount of 1) beside the
                // number.
                case ItemsCountDisplay.ItemsCountDisplayNumber:
                    CountValue.text = count.ToString();
                    DisplayEquipedMagicItemSprites();
                    break;
                case ItemsCountDisplay.ItemsCountDisplaySprites:
                    DisplayEquipedMagicItemSprites(count);
                    break;
                case ItemsCountDisplay.ItemsCountDisplayMixed:// has sprites and number
                    DisplayEquipedMagicItemSprites(count);
                    CountValue.text = count.ToString();
                    break;
            }

        }

        /// <summary>
        /// Clears the row and builds spriteCount icons from the template. Example: a count of 3
        /// with SpriteOffset 30 places icons at x = 0, 30 and 60. Destroy takes effect at the end
        /// of the frame, so old icons linger until then.
        /// </summary>
        void DisplayEquipedMagicItemSprites(int spriteCount = 1)
        {         
            foreach (Transform child in QueueStartLocationRectTransform)
            {
                Destroy(child.gameObject);
            }

            if (string.IsNullOrEmpty(YagaGame.CurrentGame.Player.Inventory.EquippedMagicItem))
                return;

            float spriteOffsetX = 0;

            Item item = Globals.Content.Items.GetById(YagaGame.CurrentGame.Player.Inventory.EquippedMagicItem);
            if (item == null)
                return;

            Sprite itemSprite = item.UISprite;

            for (int i = 0; i < spriteCount; i++)
            {            
                var newGameObject = GameObject.Instantiate(Globals.Instance.UIPrefabsLibrary.MagicItemTemplate, QueueStartLocationRectTransform);
                newGameObject.transform.localPosition = new Vector3(spriteOffsetX, 0, 0);
                newGameObject.transform.localScale = Vector3.one;

                // The instantiated template must contain a child named "magic_item_thumbnail" with
                // an Image component.
                Image sprite = newGameObject.transform.Find("magic_item_thumbnail").GetComponent<Image>();
                sprite.sprite = itemSprite;      
                spriteOffsetX += SpriteOffset;
            }
        }
    }
}

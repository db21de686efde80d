/*
 * Runs a vendor that shows one preview sprite per sale slot and pays gold for items it receives.
 * GetReferences finds the preview children and subscribes to the merchant entity's events.
 * GenerateItemsForSale fills each slot from that slot's category combined with the vendor's tags,
 * then calls ItemsGenerated, which refreshes the previews. Buying hides the slot's preview, plays
 * a gift animation to the player and empties the slot.
 */
using System.Collections.Generic;
using yaga.code.engine;
using yaga.code.game.items;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors
{
    class ItemsVendor : Vendor
    {
        /// <summary>
        /// Preview objects indexed the same way as itemsForSale.
        /// </summary>
        UnityEngine.GameObject[] itemPreviews;
        /// <summary>
        /// One tag list per sale slot, indexed by slot, so it needs at least NrItems entries.
        /// </summary>
        public TagList[] categories;

        public override void GetReferences()
        {
            base.GetReferences();
            Entity ent = GetComponent<Entity>();
            ent.RegisterForEvents(OnMerchantEvent);

            itemPreviews = new UnityEngine.GameObject[vendorData.NrItems];
            for (int idx = 0; idx < vendorData.NrItems; ++idx)
            {
                // Each preview must be a direct child named item_preview_0 up to
                // item_preview_(NrItems-1). A missing child makes Find return null and this line
                // throw.
                itemPreviews[idx] = transform.Find("item_preview_" + idx).gameObject;
            }
        }

        protected override void ItemsGenerated()
        {
            base.ItemsGenerated();
            // Previews refresh after the base handling of newly generated items.
            UpdateItemPreviews();
        }

        private void OnMerchantEvent(uint eventId, YagaEventArgs eventArgs)
        {
            switch (eventId)
            {
                case YagaEvents.ItemReceived:
                    OnItemReceived(eventArgs);
                    break;
            }
        }

        private void OnItemReceived(YagaEventArgs eventArgs)
        {
            ItemReceivedEventArgs itemEventArgs = eventArgs as ItemReceivedEventArgs;
            Item item = Globals.Content.Items.GetById(itemEventArgs.ItemId);
            Entity sourceEntity = Globals.Instance.EntityStore.GetEntityFromId(itemEventArgs.SourceEntityId);
            CharacterStats sourceEntityStats = sourceEntity != null ? sourceEntity.GetComponent<CharacterStats>() : null;
            if (item != null && sourceEntity != null)
            {
                // Gold is the item value times the giver's SellPriceMultiplier, truncated by the
                // int cast. Example: value 15 with multiplier 0.5 gives 7 gold.
                Globals.Instance.GameActions.ChangeGold(sourceEntity, (int) (item.MonetaryValue * sourceEntityStats[Stat.SellPriceMultiplier]));
            }
        }

        protected override IEnumerable<VendorItemData> GetItemsWithTag(string tag)
        {
            // Wraps the single tag in a TagList so both lookups share GetItemsWithTags.
            return GetItemsWithTags(new TagList(tag));
        }

        IEnumerable<VendorItemData> GetItemsWithTags(TagList tags)
        {
            List<VendorItemData> selectedItems = new List<VendorItemData>();

            IEnumerable<Item> itemsWithTag = Globals.Content.Items.GetItemsWithTags(tags);
            foreach (Item item in itemsWithTag)
            {
                // Every entry is priced in Kopeks at the item's monetary value, with rarity fixed
                // at 1.
                var itemData = new VendorItemData
                {
                    Currency = enums.CurrencyType.Kopeks,
                    NameText = item.DisplayName,
                    DescriptionText = item.DisplayHint,
                    PriceValue = item.MonetaryValue,
                    Rarity = 1,
                    SellableId = item.Id
                };
                selectedItems.Add(itemData);
            }

            return selectedItems;
        }

        protected override void GenerateItemsForSale()
        {
            // The array is recreated, so earlier slot contents are discarded.
            itemsForSale = new VendorItemData[vendorData.NrItems];

            List<VendorItemData> itemsWithPrimaryTags = new List<VendorItemData>();
            List<VendorItemData> itemsWithJustOneTag = new List<VendorItemData>();

            for (int idx = 0; idx < itemsForSale.Length; ++idx)
            {
                // The candidate lists are reused per slot and must be cleared so that earlier
                // slots' candidates do not carry over.
                itemsWithPrimaryTags.Clear();
                itemsWithJustOneTag.Clear();
                foreach (string itemTag in vendorData.ItemTags)
                {
                    // Combines this slot's category with one vendor tag. An item matching several
                    // vendor tags can appear more than once in the candidate list.
                    TagList tags = categories[idx].Union(new TagList(itemTag));
                    itemsWithPrimaryTags.AddRange(GetItemsWithTags(tags));
                    itemsWithJustOneTag.AddRange(GetItemsWithTag(itemTag));
                }

                // The combined-tag pool is used only when it has at least two candidates. With
                // zero or one, the slot draws from items matching any single vendor tag. Example:
                // one combined match falls back to the broader list.
                if (itemsWithPrimaryTags.Count > 1)
                {
                    itemsForSale[idx] = GetRandomItem(itemsWithPrimaryTags);
                }
                else
                {
                    itemsForSale[idx] = GetRandomItem(itemsWithJustOneTag);
                }
            }

            // This dispatches to the override above, which updates the previews.
            ItemsGenerated();
        }

        protected override void OnUserBoughtItem(Entity playerEntity, int index)
        {
            string itemId = itemsForSale[index].SellableId;

            // The preview is hidden before the animation starts from its position.
            itemPreviews[index].SetActive(false);
            Globals.Instance.TradeAnimationsStackController.GiftItem(itemId, itemPreviews[index].transform.position,
                EntityId, playerEntity.Id, false);

            // Clearing the id marks the slot as sold for later preview updates.
            itemsForSale[index].SellableId = null;
            Globals.Instance.Events.PostPersistentEvent(YagaEvents.StartTradeStackAnimation);
        }

        private void UpdateItemPreviews()
        {
            for (int idx = 0; idx < vendorData.NrItems; ++idx)
            {
                UnityEngine.SpriteRenderer previewStorage = itemPreviews[idx].GetComponent<UnityEngine.SpriteRenderer>();
                string itemId = itemsForSale[idx].SellableId;
                Item item = Globals.Content.Items.GetById(itemId);

                // Slots whose id resolves to no item get their sprite renderer disabled.
                if (item != null)
                {
                    previewStorage.sprite = item.UISprite;
                    previewStorage.enabled = true;
                }
                else
                {
                    previewStorage.enabled = false;
                }
            }
        }
    }
}

/*
 * Base class for merchants. After globals load, it builds a stock of NrItems slots by
 * rarity-weighted random draws from the items a subclass returns for each of VendorData's tags,
 * removing each pick before the next draw. Dialogue reads the first three slots as text, price and
 * affordability. Prices are scaled by a world-flag modifier and the buyer's BuyPriceMultiplier.
 * BuyItem charges the same computed price in kopeks or body parts, then lets the subclass hand
 * over the item. A merchant minimap marker is added when the object has none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.components;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors
{
    [RequireComponent(typeof(VendorData))]
    internal abstract class Vendor : YagaBehaviour
    {
        /// <summary>
        /// Filled by GenerateItemsForSale; a slot's index is the itemIndex that BuyItem and
        /// OnUserBoughtItem receive.
        /// </summary>
        protected VendorItemData[] itemsForSale;
        protected VendorData vendorData;

        protected Vendor() { }

        public struct VendorItemData
        {
            public string SellableId;
            public int Rarity;
            public int PriceValue;
            public CurrencyType Currency;
            public string NameText;
            public string DescriptionText;
        }

        public struct VendorItemDisplayData
        {
            public string DisplayText;
            public string PriceText;
            public bool CanBuy;
        }

        public override void GetReferences()
        {
            vendorData = GetComponent<VendorData>();

            // A marker is added only when absent, so an existing marker keeps its configured icon.
            MinimapIconMarker minimapMarker = GetComponent<MinimapIconMarker>();
            if (minimapMarker == null)
            {
                minimapMarker = gameObject.AddComponent<MinimapIconMarker>();
                minimapMarker.MinimapIcon = MinimapIconType.Merchant;
            }
        }

        protected override void OnGlobalsLoaded()
        {
            base.OnGlobalsLoaded();
            GenerateItemsForSale();
        }

        protected virtual void GenerateItemsForSale()
        {
            itemsForSale = new VendorItemData[vendorData.NrItems];

            List<VendorItemData> eligibleItems = new List<VendorItemData>();
            foreach (string tag in vendorData.ItemTags)
            {
                var itemsWithTag = GetItemsWithTag(tag);
                eligibleItems.AddRange(itemsWithTag);
            }

            // Each pick is removed from the pool before the next draw, so a single pool entry is
            // never chosen twice.
            for(int i = 0; i < vendorData.NrItems; i++)
            {
                var candidate = GetRandomItem(eligibleItems);
                itemsForSale[i] = candidate;
                eligibleItems.Remove(candidate);
            }

            ItemsGenerated();
        }

        protected abstract IEnumerable<VendorItemData> GetItemsWithTag(string tag);

        protected VendorItemData GetRandomItem(List<VendorItemData> eligibleItems)
        {
            // Rarity is passed as the weight selector and UnityEngine.Random.Range as the random
            // source.
            return eligibleItems.RandomWeightedElement(x => x.Rarity, UnityEngine.Random.Range);
        }

        protected virtual void ItemsGenerated() { }

        /// <summary>
        /// Always returns exactly three entries. Slots past the stock, or with a null SellableId,
        /// have empty texts and CanBuy false.
        /// </summary>
        public virtual List<VendorItemDisplayData> GetVendorItemsForDialogue(Entity buyer)
        {
            var vendorItems = new List<VendorItemDisplayData>();
            for (int i = 0; i < 3; i++)
            {
                var itemData = new VendorItemDisplayData { DisplayText = string.Empty, PriceText = string.Empty };

                if (i < itemsForSale.Length && itemsForSale[i].SellableId != null)
                {
                    var itemForSale = itemsForSale[i];

                    var buyerStats = buyer.GetComponent<CharacterStats>();
                    float mondayCharmModifier = YagaGame.CurrentGame.WorldFlags.FlagHasState("monday_charm_extra_effect", "on") ? vendorData.MondayCharmEffect : 1f;
                    // The cast truncates: with PriceValue 100, the modifier at 1 and a multiplier
                    // of 0.755, 75.5 becomes 75.
                    int buyPriceValue = (int)(itemForSale.PriceValue * mondayCharmModifier * buyerStats[Stat.BuyPriceMultiplier]);
                    var buyerWallet = YagaGame.CurrentGame.Player;
                    // BodyParts items are compared against body parts; every other currency is
                    // compared against coins.
                    var buyerMoney = itemForSale.Currency == CurrencyType.BodyParts ? buyerWallet.NrOfBodyParts : buyerWallet.NrOfCoins;

                    itemData.CanBuy = buyPriceValue <= buyerMoney;
                    itemData.DisplayText = $"{itemForSale.NameText} ↕\n{itemForSale.DescriptionText}";
                    itemData.PriceText = buyPriceValue.ToString();
                }

                vendorItems.Add(itemData);
            }

            return vendorItems;
        }
        
        public virtual void BuyItem(Entity buyer, int itemIndex)
        {
            var boughtItem = itemsForSale[itemIndex];

            var buyerStats = buyer.GetComponent<CharacterStats>();
            float mondayCharmModifier = YagaGame.CurrentGame.WorldFlags.FlagHasState("monday_charm_extra_effect", "on") ? vendorData.MondayCharmEffect : 1f;
            // Same price formula as the dialogue display, negated so the Change calls subtract it.
            int priceValue = -(int)(boughtItem.PriceValue * mondayCharmModifier * buyerStats[Stat.BuyPriceMultiplier]);

            switch (boughtItem.Currency)
            {
                case CurrencyType.Kopeks:
                    Globals.Instance.GameActions.ChangeGold(buyer, priceValue);
                    YagaEventsHelper.PostEventS(YagaEvent.MISC_SPAWN_VFX, null);
                    break;
                case CurrencyType.BodyParts:
                    Globals.Instance.GameActions.ChangeBodyParts(buyer, priceValue);
                    YagaEventsHelper.PostEventS(YagaEvent.MISC_SPAWN_VFX, null);
                    break;
                // A currency other than Kopeks or BodyParts charges nothing, but the subclass
                // still hands over the item.
                default:
                    break;
            }

            OnUserBoughtItem(buyer, itemIndex);
        }
        protected abstract void OnUserBoughtItem(Entity playerEntity, int index);

        /// <summary>
        /// Does nothing in the base class; the copy-selling vendor overrides it.
        /// </summary>
        public virtual void DuplicateItem(Vendor vendor, Entity buyer, string itemID, int duplicationNo) { }

    }
}

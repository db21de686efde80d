/*
 * Sells personal charms. GetItemsWithTag turns each charm with a given tag into a vendor entry
 * priced in the currency from GetVendorCurrency. OnUserBoughtItem grants the bought charm as a
 * blessing and updates the dialogue variables.
 */
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors {

  [RequireComponent(typeof(components.VendorData))]
  class PersonalCharmsVendor : Vendor {

    protected virtual CurrencyType GetVendorCurrency() {
      return CurrencyType.Kopeks;
    }

    protected override IEnumerable<VendorItemData> GetItemsWithTag(string tag) {
      var itemsForSale = new List<VendorItemData>();
      var charmDefinitions = Globals.Content.PersonalCharms.GetCharmsWithTag(tag);
      foreach (var charmDefinition in charmDefinitions) {
        // Each charm becomes one entry with a fixed rarity of 1 and its definition Id as the
        // sellable id.
        VendorItemData data = new VendorItemData() {
          Currency = GetVendorCurrency(),
          NameText = charmDefinition.GetDisplayName(),
          DescriptionText = charmDefinition.GetDescription(),
          PriceValue = charmDefinition.Price,
          Rarity = 1, 
          SellableId = charmDefinition.Id
        };

        itemsForSale.Add(data);
      }
      return itemsForSale;
    }

    protected override void OnUserBoughtItem(Entity playerEntity, int index) {
      // itemsForSale here is the inherited field, not the local list in GetItemsWithTag, and the
      // id is read before it is cleared below.
      var charmId = itemsForSale[index].SellableId;
      Globals.Instance.GameActions.AddBlessing(playerEntity, charmId);

      // The entry is kept with a null id rather than removed, so the indexes of the other entries
      // do not shift.
      itemsForSale[index].SellableId = null;

      // Incrementing the amount of bought charms with each purchase.

      int nrOfBoughtItems = DialogueLua.GetVariable("nr_of_bought_items").asInt;

      DialogueLua.SetVariable("nr_of_bought_items", nrOfBoughtItems + 1);

      var charmDefinition = Globals.Content.PersonalCharms.GetById(charmId);
      if (charmDefinition != null) {
        DialogueLua.SetVariable("last_charm_hint", charmDefinition.GetDescription());
      }
    }
  }
}

/*
 * Vendor paid in body parts that sells copies of an item. Trigger receives an item id, computes
 * the cost of 1, 3 and 5 copies, and stores each cost plus whether the player can afford it as
 * Dialogue System Lua variables. It then refreshes the dialogue responses. DuplicateItem later
 * charges the matching cost, gifts the items through the trade animation stack and posts a
 * purchase event.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.components;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue.actors
{
    [RequireComponent(typeof(VendorData))]
    internal class YagaVendor : PersonalCharmsVendor, ITriggeredActor
    {
        /// <summary>
        /// Minimum prices for buying 1, 3 or 5 copies; a computed price at or below these is raised
        /// to them.
        /// </summary>
        const int COST_1_MINIMUM = 25;
        const int COST_3_MINIMUM = 60;
        const int COST_5_MINIMUM = 90;

        protected override CurrencyType GetVendorCurrency()
        {
            return CurrencyType.BodyParts;
        }

        public override void DuplicateItem(Vendor vendor, Entity buyer, string itemID, int count)
        {
            var itemSo = Globals.Content.Items.GetById(itemID);

            int priceValue = 0;
            switch (count)
            {
                case 1:
                    // Price is MonetaryValue / 10 (integer division) times 5, 12 or 18 by count.
                    // For example, value 129 gives 12 * 5 = 60 for one copy, while value 40 gives
                    // 20, which is raised to 25.
                    priceValue = (itemSo.MonetaryValue / 10) * 5 <= COST_1_MINIMUM ? COST_1_MINIMUM : (itemSo.MonetaryValue / 10) * 5;
                    break;
                case 3:
                    priceValue = (itemSo.MonetaryValue / 10) * 12 <= COST_3_MINIMUM ?  COST_3_MINIMUM : (itemSo.MonetaryValue / 10) * 12;
                    break;
                case 5:
                    priceValue = (itemSo.MonetaryValue / 10) * 18 <= COST_5_MINIMUM ?  COST_5_MINIMUM : (itemSo.MonetaryValue / 10) * 18;
                    break;
            }

            Globals.Instance.GameActions.ChangeBodyParts(buyer, -priceValue);

            // Runs count + 1 times, so buying 3 copies gifts 4 items.
            for (int i = 0; i < count + 1; i++)
            {
                Globals.Instance.TradeAnimationsStackController.GiftItem(itemSo.Id, vendor.transform.position,
                    EntityId, buyer.Id, false);
            }

            // Posted once after all gifts, not once per copy.
            Globals.Instance.Events.PostPersistentEvent(YagaEvent.MANAGE_SHOP_PURCHASE_COPIES);
        }


        public void Trigger(params string[] parameters)
        {
            string id = parameters[0];

            var itemSo = Globals.Content.Items.GetById(id);
            // An unknown id returns early, leaving any Lua variables set by a previous call
            // unchanged.
            if (itemSo == null)
                return;

            int copy_1_cost = (itemSo.MonetaryValue / 10) * 5 <= COST_1_MINIMUM ? COST_1_MINIMUM : (itemSo.MonetaryValue / 10) * 5;
            DialogueLua.SetVariable("yaga_copy_1_cost", copy_1_cost);
            // Affordability compares the cost with the player's current body parts, matching the
            // currency DuplicateItem charges.
            DialogueLua.SetVariable("yaga_copy_1_enabled", copy_1_cost <= YagaGame.CurrentGame.Player.NrOfBodyParts);

            int copy_3_cost =  (itemSo.MonetaryValue / 10) * 12 <= COST_3_MINIMUM ?  COST_3_MINIMUM : (itemSo.MonetaryValue / 10) * 12;
            DialogueLua.SetVariable("yaga_copy_3_cost", copy_3_cost);
            DialogueLua.SetVariable("yaga_copy_3_enabled", copy_3_cost <= YagaGame.CurrentGame.Player.NrOfBodyParts);

            int copy_5_cost =  (itemSo.MonetaryValue / 10) * 18 <= COST_5_MINIMUM ?  COST_5_MINIMUM : (itemSo.MonetaryValue / 10) * 18;
            DialogueLua.SetVariable("yaga_copy_5_cost", copy_5_cost);
            DialogueLua.SetVariable("yaga_copy_5_enabled", copy_5_cost <= YagaGame.CurrentGame.Player.NrOfBodyParts);

            // Makes the dialogue rebuild its response list so the new cost and enabled variables
            // take effect.
            DialogueManager.UpdateResponses();
        }
    }

}

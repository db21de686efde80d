/*
 * Publishes a vendor's offer to a buyer as Dialogue System Lua variables so responses can show it.
 * On start it reads subject 0 as the vendor and subject 1 as the buyer, writes a name, cost and
 * enabled variable for each offered item, refreshes the responses and stops at once.
 */
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue.actors;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandVendorGetOffer : SequencerCommand
    {
        private Vendor vendor;
        private Entity buyer;

        public void Start()
        {
            vendor = GetSubject(0).GetComponent<Vendor>();
            buyer = GetSubject(1).GetComponent<Entity>();
            if (vendor == null || buyer == null)
            {
                YagaDebug.LogWarning("SequencerCommandOpenInventory: Invalid vendor and buyer");
                Stop();
                return;
            }

            var display = vendor.GetVendorItemsForDialogue(buyer);
            for (int n = 0; n < display.Count; n++)
            {
                // Indices start at zero, so a three-item offer writes vendor_item_0_name through
                // vendor_item_2_name; only indices below display.Count are written here.
                DialogueLua.SetVariable(string.Format("vendor_item_{0}_name", n), display[n].DisplayText);
                DialogueLua.SetVariable(string.Format("vendor_item_{0}_cost", n), display[n].PriceText);
                DialogueLua.SetVariable(string.Format("vendor_item_{0}_enabled", n), display[n].CanBuy);
            }
            // Redraws the current responses so their text and conditions read the values just set.
            DialogueManager.UpdateResponses();

            Stop();
        }

    }
}

/*
 * Buys the item at the index in parameter 2, which defaults to 0, from the Vendor on subject 0 for
 * the Entity on subject 1, then refreshes the dialogue responses. If either component is missing,
 * it only logs a warning and finishes.
 */
using PixelCrushers.DialogueSystem.Wrappers;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue.actors;

namespace PixelCrushers.DialogueSystem.SequencerCommands {
 
   public class SequencerCommandVendorBuyItem : SequencerCommand {
      private Vendor vendor;
      private Entity buyer;
      private int itemIndex;

      public SequencerCommandVendorBuyItem() {
      }

      public void Start() {
         vendor = GetSubject(0).GetComponent<Vendor>();
         buyer = GetSubject(1).GetComponent<Entity>();
         itemIndex = GetParameterAsInt(2, 0);

         if (vendor == null || buyer == null) {
            YagaDebug.LogWarning("SequencerCommandVendorBuyItem: Invalid vendor and buyer");
            Stop();
            return;
         }
         vendor.BuyItem(buyer, itemIndex);
         DialogueManager.UpdateResponses();
         Stop();
      }
   }
}

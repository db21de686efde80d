/*
 * Opens the single-gift screen for a dialogue sequence and keeps the sequence waiting until a gift
 * arrives or the user cancels. OnStart resolves the giver and receiver entities and subscribes to
 * the receiver's events. It then posts a persistent OpenGiftUiRequest whose inventory mode comes
 * from GetInventoryType. The command finishes on one of two paths: OnReceiverEvent on ItemReceived
 * stores the item id in the Lua variable received_item, and OnGiftProcessCanceled, reached by
 * polling in OnUpdate, stores null there on a user cancel. OnEnded removes the receiver
 * subscription made in OnStart.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game;
using yaga.code.game.gameplay;
using yaga.code.game.UI;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandOpenGiftUi : SequencerCommandYagaBase {

      private Entity source;

      private Entity receiver;

      private string tab;

      /// <summary>
      /// Raw text of the third sequencer parameter, which GetInventoryType maps to an
      /// InventoryMode.
      /// </summary>
      private string currentInventoryModeID;

      public SequencerCommandOpenGiftUi() {
      }

      protected override void OnStart() {
         SetContinueBehaviour(true, true, false);
         source = GetSubject(0).GetComponent<Entity>();
         receiver = GetSubject(1).GetComponent<Entity>();
         currentInventoryModeID = GetParameter(2);
         if (source == null || receiver == null) {
            YagaDebug.LogWarning("SequencerCommandOpenInventory: Invalid source and receiver");
            EndCommand();
            return;
         }

         // The handler is subscribed before the request is posted, so an ItemReceived raised by
         // the gift screen reaches OnReceiverEvent; OnEnded removes it again.
         receiver.RegisterForEvents(OnReceiverEvent);
         Globals.Instance.Events.PostPersistentEvent((uint)GameEvents.OpenGiftUiRequest, new GiftProcessStartedEventArgs {
            Player = source.GetComponent<PlayerReference>(),
             RecipientId = receiver.Id,
              CloseOnGift = true,
              ScreenType = TradeScreenType.InventoryScreenTypeSingleGift,
              InventoryMode = GetInventoryType(currentInventoryModeID)
         });
      }

      private void OnReceiverEvent(uint eventId, YagaEventArgs eventArgs) {
         if ((GameEvents)eventId == GameEvents.ItemReceived) {
            ItemReceivedEventArgs item = eventArgs as ItemReceivedEventArgs;
            string itemId = item.ItemId;
            DialogueLua.SetVariable("received_item", itemId);

            EndCommand();
         }
      }

      private void OnGiftProcessCanceled(YagaEventArgs eventArgs) {
         GiftProcessClosedEventArgs args = eventArgs as GiftProcessClosedEventArgs;
         // A hide that is not a user cancel leaves the command running; only a cancel ends it with
         // received_item cleared.
         if (args.CanceledByUser) {
            DialogueLua.SetVariable("received_item", null);
            EndCommand();
         }
      }

      protected override void OnUpdate() {
         if (Globals.Instance) {
            Globals.Instance.Events.ProcessPersistentEvents((uint)GameEvents.HideGiftUiRequest, nameof(SequencerCommandOpenGiftUi), OnGiftProcessCanceled);
         }
      }

      protected override void OnEnded() {
         if (receiver != null) {
            receiver.UnregisterFromEvents(OnReceiverEvent);
            receiver = null;
         }
      }

      /// <summary>
      /// Matching is by case-sensitive substring in a fixed order, so the first listed name the id
      /// contains wins. For example, "mode_InventoryModeTools" gives Tools, while
      /// "inventorymodetools" matches nothing and falls back to AllGiftItems, as null and empty ids
      /// do.
      /// </summary>
      private InventoryMode GetInventoryType(string inventoryID) {
         if (inventoryID == null || inventoryID == string.Empty || inventoryID.Contains("InventoryModeAllGiftItems")) {
            return InventoryMode.InventoryModeAllGiftItems;
         } else if (inventoryID.Contains("InventoryModeAllItems")) {
            return InventoryMode.InventoryModeAllItems;
         } else if (inventoryID.Contains("InventoryModeHammers")) {
            return InventoryMode.InventoryModeHammers;
         } else if (inventoryID.Contains("InventoryModeTools")) {
            return InventoryMode.InventoryModeTools;
         } else if (inventoryID.Contains("InventoryModeMagicItems")) {
            return InventoryMode.InventoryModeMagicItems;
         } else if (inventoryID.Contains("InventoryModeTalismans")) {
            return InventoryMode.InventoryModeTalismans;
         } else if (inventoryID.Contains("InventoryModeCrafting")) {
            return InventoryMode.InventoryModeCrafting;
         } else if (inventoryID.Contains("InventoryModeEnhancement")) {
            return InventoryMode.InventoryModeEnhancement;
         } else if (inventoryID.Contains("InventoryModeOre")) {
            return InventoryMode.InventoryModeOre;
         }

         return InventoryMode.InventoryModeAllGiftItems;
      }
   }

}

/*
 * Opens the gift screen in multiple-gift mode, with CloseOnGift off and AllGiftItems listed, and
 * keeps the dialogue sequence waiting. OnStart subscribes to the receiver and posts a persistent
 * OpenGiftUiRequest. OnReceiverEvent ends the command on ItemReceived, but only once
 * TradeAnimationsStackController reports an empty stack. OnUpdate polls HideGiftUiRequest into
 * OnGiftProcessClosed, which ends the command on a user cancel. OnEnded removes the receiver
 * subscription.
 */
using UnityEngine;

using yaga.code.engine;
using yaga.code.game.gameplay;
using yaga.code.game.UI;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandOpenMultipleGiftUI : SequencerCommandYagaBase {

      private Entity source;

      private Entity receiver;

      public SequencerCommandOpenMultipleGiftUI() {
      }

      protected override void OnStart() {
         SetContinueBehaviour(true, true, false);
         source = GetSubject(0).GetComponent<Entity>();
         receiver = GetSubject(1).GetComponent<Entity>();
         if (source == null || receiver == null) {
            YagaDebug.LogWarning("SequencerCommandOpenMultipleGiftUI: Invalid source and receiver");
            EndCommand();
            return;
         }

         receiver.RegisterForEvents(OnReceiverEvent);

         Globals.Instance.Events.PostPersistentEvent((uint)GameEvents.OpenGiftUiRequest, new GiftProcessStartedEventArgs {
            Player = source.GetComponent<PlayerReference>(),
            RecipientId = receiver.Id,
            CloseOnGift = false,
            ScreenType = TradeScreenType.InventoryScreenTypeMultipleGift,
            InventoryMode = InventoryMode.InventoryModeAllGiftItems
         });
      }

      private void OnReceiverEvent(uint eventId, YagaEventArgs eventArgs) {
         if ((GameEvents)eventId == GameEvents.ItemReceived) {

            // An ItemReceived that arrives while the stack still holds items is ignored; the
            // command ends only on a receipt seen with ItemsInStack at 0.
            int items = Globals.Instance.TradeAnimationsStackController.ItemsInStack();
            if (Globals.Instance && items == 0) {
               EndCommand();
            }
         }
      }

      private void OnGiftProcessClosed(YagaEventArgs eventArgs) {
         GiftProcessClosedEventArgs args = eventArgs as GiftProcessClosedEventArgs;
         if (args.CanceledByUser) {
            int items = Globals.Instance.TradeAnimationsStackController.ItemsInStack();
            // The conversation sees the stack count at the moment of cancelling as no_of_gifts,
            // for example 2 if two items were still in the stack.
            DialogueLua.SetVariable("no_of_gifts", items);
            EndCommand();
         }
      }

      protected override void OnUpdate() {
         if (Globals.Instance) {
            Globals.Instance.Events.ProcessPersistentEvents((uint)GameEvents.HideGiftUiRequest, nameof(SequencerCommandOpenMultipleGiftUI), OnGiftProcessClosed);
         }
      }

      protected override void OnEnded() {
         if (receiver != null) {
            receiver.UnregisterFromEvents(OnReceiverEvent);
            receiver = null;
         }
      }
   }

}

/*
 * Opens the trade screen through the same OpenGiftUiRequest the gift commands use, with ScreenType
 * set to InventoryScreenTypeTrade and CloseOnGift on, and keeps the dialogue sequence waiting.
 * OnStart subscribes to the receiver's events before posting the request. OnReceiverEvent ends the
 * command on ItemReceived once the trade animation stack is empty, and OnUpdate polls
 * HideGiftUiRequest into OnGiftProcessCanceled. It writes no Lua variable. OnEnded removes the
 * receiver subscription.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game;
using yaga.code.game.gameplay;
using yaga.code.game.UI;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandOpenSellUi : SequencerCommandYagaBase {

      private Entity source;

      private Entity receiver;

      private string tab;

      private TradeScreenType currentTradeMode;

      public SequencerCommandOpenSellUi() {
      }

      protected override void OnStart() {
         SetContinueBehaviour(true, true, false);
         source = GetSubject(0).GetComponent<Entity>();
         receiver = GetSubject(1).GetComponent<Entity>();
         if (source == null || receiver == null) {
            YagaDebug.LogWarning("SequencerCommandOpenInventory: Invalid source and receiver");
            EndCommand();
            return;
         }

         receiver.RegisterForEvents(OnReceiverEvent);
         // InventoryMode is not set here, so the request carries whatever value the args type
         // gives that field by default.
         Globals.Instance.Events.PostPersistentEvent((uint)GameEvents.OpenGiftUiRequest, new GiftProcessStartedEventArgs {
            Player = source.GetComponent<PlayerReference>(),
             RecipientId = receiver.Id,
              CloseOnGift = true,
              ScreenType = TradeScreenType.InventoryScreenTypeTrade
         });
      }

      private void OnReceiverEvent(uint eventId, YagaEventArgs eventArgs) {
         if ((GameEvents)eventId == GameEvents.ItemReceived && Globals.Instance && Globals.Instance.TradeAnimationsStackController.ItemsInStack() == 0) {
            EndCommand();
         }
      }

      private void OnGiftProcessCanceled(YagaEventArgs eventArgs) {
         GiftProcessClosedEventArgs args = eventArgs as GiftProcessClosedEventArgs;
         // On this path, only a user cancel ends the command.
         if (args.CanceledByUser) {
            EndCommand();
         }
      }

      protected override void OnUpdate() {
         if (Globals.Instance) {
            Globals.Instance.Events.ProcessPersistentEvents((uint)GameEvents.HideGiftUiRequest, nameof(SequencerCommandOpenSellUi), OnGiftProcessCanceled);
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

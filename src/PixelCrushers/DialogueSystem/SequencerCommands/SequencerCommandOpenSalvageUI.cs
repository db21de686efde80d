/*
 * Opens the salvage screen for the player behind subject 0 and keeps the dialogue sequence waiting
 * until the user cancels that screen. OnStart posts a persistent OpenSalvageUIRequest, and
 * OnUpdate then polls HideSalvageUIRequest and hands each one to OnHideSalvageUI. The command
 * subscribes to no entity events, so it has nothing to undo when it ends.
 */
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game;
using yaga.code.game.UI;
using yaga.code.game.gameplay;
using yaga.code.game.utils;
using UnityEngine;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandOpenSalvageUI : SequencerCommandYagaBase {

      private Entity source;

      public SequencerCommandOpenSalvageUI() {
      }

      protected override void OnStart() {
         SetContinueBehaviour(true, true, false);
         source = GetSubject(0).GetComponent<Entity>();
         if (source == null) {
            YagaDebug.LogWarning("SequencerCommandOpenSalvageUI: Invalid source. Hint: use Ivan");
            EndCommand();
            return;
         }

         Globals.Instance.Events.PostPersistentEvent((uint)GameEvents.OpenSalvageUIRequest, new OpenSalvageUIEventArgs {
            Player = source.GetComponent<PlayerReference>()
         });
      }

      protected override void OnUpdate() {
         if (Globals.Instance) {
            Globals.Instance.Events.ProcessPersistentEvents((uint)GameEvents.HideSalvageUIRequest, nameof(SequencerCommandOpenSalvageUI), OnHideSalvageUI);
         }
      }

      private void OnHideSalvageUI(YagaEventArgs eventArgs) {
         HideSalvageUIEventArgs args = eventArgs as HideSalvageUIEventArgs;
         // A hide not caused by the user leaves the command running.
         if (args.CanceledByUser) {
            EndCommand();
         }
      }
   }

}

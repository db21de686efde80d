/*
 * Applies the choice at the index in parameter 1, which defaults to 0, to the subject's
 * SudiceConversation and finishes at once. A subject without that component only logs a warning.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.UI.menus;
using yaga.code.game.utils;
using yaga.code.game.user_data.data;

namespace PixelCrushers.DialogueSystem.SequencerCommands {
   public class SequencerCommandSudiceSelect : SequencerCommand {
      private SudiceConversation choiceActor;
      private int choiceIndex;

      public SequencerCommandSudiceSelect() {
      }

      public void Start() {
         choiceActor = GetSubject(0).GetComponent<SudiceConversation>();
         choiceIndex = GetParameterAsInt(1, 0);
         if (choiceActor == null) {
            YagaDebug.LogWarning("SequencerCommandSudiceGetChoices: no valid actor found");
            Stop();
            return;
         }

         choiceActor.MakeChoice(choiceIndex);
         Stop();
      }
    
   }
}

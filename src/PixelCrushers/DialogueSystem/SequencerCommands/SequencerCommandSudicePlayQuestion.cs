/*
 * Plays the current choice set's question as an audio event, using its QuestionId as the event id,
 * the same id SequencerCommandSudiceGetChoices localizes. TryPlaySoundEvent is inherited, and a
 * subject without a SudiceConversation ends the command at once.
 */
using PixelCrushers.DialogueSystem.SequencerCommands;
using UnityEngine;

using yaga.code.engine.UI.menus;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandSudicePlayQuestion : SequencerCommandDialogueLineVO {

      public SequencerCommandSudicePlayQuestion() {
      }

      protected override void OnStart() {
         SudiceConversation choiceActor = GetSubject(0).GetComponent<SudiceConversation>();
         if (choiceActor == null) {
            EndCommand();
            return;
         }

         SudiceDialogueChoiceSet choiceSet = choiceActor.GetChoiceSet();
         string eventId = choiceSet.QuestionId;
         TryPlaySoundEvent(eventId);
      }
   }

}

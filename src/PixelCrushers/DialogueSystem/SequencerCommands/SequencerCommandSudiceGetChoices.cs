/*
 * Loads the current choice set from the subject's SudiceConversation into Lua, as the question
 * plus a text and an enabled flag per choice. It then refreshes the dialogue responses and the
 * thumbnails, and finishes at once.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.UI.menus;
using LS = yaga.code.game.LocalizedStrings;
using yaga.code.game.utils;
using yaga.code.game.user_data.data;

namespace PixelCrushers.DialogueSystem.SequencerCommands {
   public class SequencerCommandSudiceGetChoices : SequencerCommand {
      private SudiceConversation choiceActor;

      public SequencerCommandSudiceGetChoices() {
      }

      public void Start() {
         choiceActor = GetSubject(0).GetComponent<SudiceConversation>();
         if (choiceActor == null) {
            YagaDebug.LogWarning("SequencerCommandSudiceGetChoices: no valid actor found");
            Stop();
            return;
         }

         SudiceDialogueChoiceSet choiceSet = choiceActor.GetChoiceSet();
         string question = LS.GetString(choiceSet.QuestionId);
         // An empty localized question falls back to the default end-question string.
         if (string.IsNullOrEmpty(question)) {
            question = LS.GetString("quests.main.defaults.endquestion");
         }
         DialogueLua.SetVariable("sudice_choice_question", question);
         // Slots 0 to 2 are cleared first, so a shorter set hides old choices. With two choices,
         // slot 2 stays disabled while its old text is left in place.
         for (int i = 0; i < 3; i++) {
            DialogueLua.SetVariable(string.Format("sudice_choice_{0}_enabled", i), false);
         }

         for (int i = 0; i < choiceSet.Choices.Count; i++) {
            DialogueLua.SetVariable(string.Format("sudice_choice_{0}_text", i), choiceSet.Choices[i].Text);
            DialogueLua.SetVariable(string.Format("sudice_choice_{0}_enabled", i), true);
         }

         DialogueManager.UpdateResponses();
         choiceActor.SetThumbnails();
         Stop();
      }
    
   }
}

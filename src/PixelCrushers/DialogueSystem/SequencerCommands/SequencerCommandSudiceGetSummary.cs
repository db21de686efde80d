/*
 * Fills personality_event_0 to personality_event_2 with descriptions of the top events from the
 * personality tracker. All three are set to null first, so unused slots stay empty; for example,
 * with two events returned, personality_event_2 is null.
 */
using System.Collections.Generic;
using PixelCrushers.DialogueSystem.Wrappers;
using yaga.code.engine;
using yaga.code.engine.UI;
using yaga.code.game.utils;
using yaga.code.game.user_data.data;

namespace PixelCrushers.DialogueSystem.SequencerCommands {
 
   public class SequencerCommandSudiceGetSummary : SequencerCommand {

      public SequencerCommandSudiceGetSummary() {
      }

      public void Start() {
         for (int i = 0; i < 3; i++) {
            DialogueLua.SetVariable(string.Format("personality_event_{0}", i), null);
         }
         List<PersonalityEventScore> summary = YagaGame.CurrentGame.PersonalityTracker.GetTop3Events();
         for (int i = 0; i < summary.Count; i++) {
            DialogueLua.SetVariable(string.Format("personality_event_{0}", i), summary[i].EventDescription);
         }

         Stop();
      }
   }
}

/*
 * Publishes the subject priest's donation amounts to Lua, flags which ones the player can
 * currently pay, then refreshes the dialogue responses.
 */
using UnityEngine;
using yaga.code.game.behaviours.dialogue.actors;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandRefreshDonations : SequencerCommand {

      public SequencerCommandRefreshDonations() {
      }

      public void Start() {
         var priest = GetSubject(0).GetComponent<Priest>();
         if (priest == null) {
            Debug.LogWarning("SequenceCommandRefreshDonations: Invalid priest");
            Stop();
            return;
         }
         int[] donations = priest.Donations;

         for (int i = 0; i < donations.Length; i++) {
          DialogueLua.SetVariable(string.Format("donation_{0}_value", i), donations[i]);
          // A donation is enabled when coins are at least the amount; with donations {5, 20} and
          // 10 coins, donation_0_enabled is true and donation_1_enabled is false.
          DialogueLua.SetVariable(string.Format("donation_{0}_enabled", i), YagaGame.CurrentGame.Player.NrOfCoins >= donations[i]);
         }

         DialogueManager.UpdateResponses();

         Stop();
      }
   }

}

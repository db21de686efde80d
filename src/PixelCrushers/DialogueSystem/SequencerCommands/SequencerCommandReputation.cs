/*
 * Changes the subject entity's reputation with the faction in parameter 1 by parameter 2, which
 * defaults to +1, and finishes at once; nothing changes when Globals.Instance is missing.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandReputation : SequencerCommand {

      public SequencerCommandReputation() {
      }

      public void Start() {
         Transform subject = GetSubject(0);

         string factionId = GetParameter(1);
         int repChange = GetParameterAsInt(2, 1);

         Entity speaker = subject.GetComponent<Entity>();
         if (Globals.Instance) {
            Globals.Instance.GameActions.ChangeReputation(speaker, factionId, repChange);
         }

         Stop();
      }
   }
}

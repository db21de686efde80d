/*
 * Removes items with the given id from the subject entity and finishes at once. Parameter 1 is the
 * item id and parameter 2 the count, which defaults to 1 when absent. Nothing is removed when
 * Globals.Instance is missing, but the log line is still written.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandRemoveItem : SequencerCommand {

      public SequencerCommandRemoveItem() {
      }

      public void Start() {
         Transform subject = GetSubject(0);
         var speaker = subject.GetComponent<Entity>();
         string itemId = GetParameter(1);
         int itemCount = GetParameterAsInt(2, 1);

         if (Globals.Instance) {
            Globals.Instance.GameActions.RemoveItem(speaker, itemId, itemCount);
         }

         if (DialogueDebug.logInfo) { 
            YagaDebug.Log("Yaga Dialogue: Remove item: " + itemId); 
         }

         Stop();
      }
   }

}

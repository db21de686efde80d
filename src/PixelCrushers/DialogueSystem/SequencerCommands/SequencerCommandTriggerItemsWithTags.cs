using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours.dialogue.triggers;

namespace PixelCrushers.DialogueSystem.SequencerCommands {
   /// <summary>
   /// Triggers every entity carrying all the '+'-separated tags in parameter 0, passing the
   /// '+'-separated tags from parameter 1. Entities without an ITrigger are skipped.
   /// </summary>
   public class SequencerCommandTriggerItemsWithTags : SequencerCommand {

      public SequencerCommandTriggerItemsWithTags() {
      }

      public void Start() {
         string[] keepItems = GetParameter(0, string.Empty).Split('+');

         TagList tags = new TagList(keepItems);

         // Tags wich will be applied to the trigger
         string[] tagsTrigger = GetParameter(1, string.Empty).Split('+');

         // All enities with the proper tag combinations will get the tag passed in
         Entity[] entities = FindObjectsOfType<Entity>();
         foreach (Entity entity in entities) {
            if (entity.HasAllTags(tags)) {
               ITrigger trigger = entity.GetComponent<ITrigger>();
               if (trigger != null) {
                  trigger.Trigger(tagsTrigger);
               }
            }
         }
         Stop();
      }
   }

}

/*
 * Starts the animation named in the second parameter on the subject entity, passing true as
 * ChangeAnimation's third argument, and ends the command within the same OnStart without waiting
 * for any animation event. A subject without an Entity ends the command with no change.
 */
using PixelCrushers.DialogueSystem.Wrappers;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.actors.animation;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandPlaySpineAnimLoop : SequencerCommandYagaBase {

      private Entity subjectEntity;

      private string animationId;

      private string followAnimationId;

      public SequencerCommandPlaySpineAnimLoop() {
      }

      protected override void OnStart() {
         subjectEntity = GetSubject(0).GetComponent<Entity>();
         if (subjectEntity == null) {
            EndCommand();
            return;
         }

         animationId = GetParameter(1);
         SetContinueBehaviour(false, false, false);

         YagaEventsHelper.ChangeAnimation(subjectEntity, animationId, true);
         EndCommand();
      }
   }

}

/*
 * Runs a combat move on the subject entity and keeps the dialogue sequence waiting until that move
 * reports its end. OnStart reads the move id and animation from parameters 1 and 2, subscribes to
 * the entity's events and starts the move. OnSubjectEvent ends the command on a CombatMoveEnded
 * whose Name equals the move id, and OnEnded unsubscribes.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.gameplay;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandPlayCM : SequencerCommandYagaBase {

      private Entity subjectEntity;

      private string moveId;

      private string CManimation;

      public SequencerCommandPlayCM() {
      }

      protected override void OnStart() {
         SetContinueBehaviour(true, true, false);
         subjectEntity = GetSubject(0).GetComponent<Entity>();
         if (subjectEntity == null) {
            EndCommand();
            return;
         }
         moveId = GetParameter(1);
         CManimation = GetParameter(2);
         
         // Subscribing before ExecuteCombatMove means an end event raised during that call is
         // still caught.
         subjectEntity.RegisterForEvents(OnSubjectEvent);
         CombatMoves combatMoves = subjectEntity.GetComponent<CombatMoves>();
         combatMoves.ExecuteCombatMove(moveId, CManimation, 0);
      }

      public void OnSubjectEvent(uint eventId, YagaEventArgs eventArgs) {
         if ((GameEvents)eventId != GameEvents.CombatMoveEnded) {
            return;
         }

         CombatMoveEndedEventArgs args = eventArgs as CombatMoveEndedEventArgs;
         if (args.Name != moveId) {
            return;
         }

         EndCommand();
      }

      protected override void OnEnded() {
         if (subjectEntity != null) {
            subjectEntity.UnregisterFromEvents(OnSubjectEvent);
            subjectEntity = null;
         }
      }
   }

}

/*
 * Plays a Spine animation on the subject's skeleton and listens for that animation's completion.
 * OnStart needs a SkeletonAnimation in the subject's hierarchy with an Entity on the same object;
 * otherwise it ends at once. It reads the animation (parameter 1), an optional follow-up animation
 * (parameter 2) and a wait flag (parameter 3, default true), subscribes, then starts the
 * animation. OnSubjectEvent reacts only to the Complete event of that animation, starts the
 * follow-up if one was given and ends the command. OnEnded unsubscribes.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.actors.animation;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandPlaySpineAnim : SequencerCommandYagaBase {

      private Entity skeletonEntity;

      private string animationId;

      private string followAnimationId;

      public SequencerCommandPlaySpineAnim() {
      }

      protected override void OnStart() {
         var skeletonSubject = GetSubject(0).GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
         if (skeletonSubject == null) {
            EndCommand();
            return;
         }
         skeletonEntity = skeletonSubject.GetComponent<Entity>();
         if (skeletonEntity == null) {
            EndCommand();
            return;
         }

         animationId = GetParameter(1);
         followAnimationId = GetParameter(2);
         var shouldWaitForCompletion = GetParameterAsBool(3, true);

         SetContinueBehaviour(shouldWaitForCompletion, shouldWaitForCompletion);
         skeletonEntity.RegisterForEvents(OnSubjectEvent);
         YagaEventsHelper.ChangeAnimation(skeletonEntity, animationId, false, 1, false);
      }

      public void OnSubjectEvent(uint eventId, YagaEventArgs eventArgs) {
         if ((GameEvents)eventId != GameEvents.AnimationEvent) {
            return;
         }

         AnimationEventArgs args = eventArgs as AnimationEventArgs;
         if (args.AnimationEvent != "Complete" || args.AnimationName != animationId) {
            return;
         }
         
         if (!string.IsNullOrEmpty(followAnimationId)) {
            YagaEventsHelper.ChangeAnimation(skeletonEntity, followAnimationId, true, 1, false);
         }

         EndCommand();
      }

      protected override void OnEnded() {
         // Unity's bool check also skips an entity that was destroyed before the command ended.
         if (skeletonEntity) {
            skeletonEntity.UnregisterFromEvents(OnSubjectEvent);
            skeletonEntity = null;
         }
      }
   }

}

/*
 * Plays the audio event named by the first parameter at the speaker and keeps the sequence waiting
 * until playback stops. TryPlaySoundEvent is protected, so a subclass can start it with a
 * different event id; an invalid event ends the command at once. OnUpdate ends the command once
 * the event has stopped, and OnEnded fades out any event that is still valid.
 */
using UnityEngine;

using yaga.code.engine.audio;
using yaga.code.engine.UI.menus;
using yaga.code.game.utils;

namespace PixelCrushers.DialogueSystem.SequencerCommands {

   public class SequencerCommandPlayAudioEvent : SequencerCommandYagaBase {

      private AudioEventInstance currentAudioEvent;

      public SequencerCommandPlayAudioEvent() {

      }

      protected override void OnStart() {
         string eventId = GetParameter(0);
         TryPlaySoundEvent(eventId);
      }

      protected void TryPlaySoundEvent(string eventId) {
         Transform speaker = GetSubject("speaker");
         currentAudioEvent = YagaAudioHelper.TryPlaySoundWithID(eventId, speaker, firstTime: true, unlimited: false);

         // The flags are reset first; the second one is turned on only for a valid event.
         SetContinueBehaviour(false, false, false);
         if (currentAudioEvent.isValid()) {
            SetContinueBehaviour(false, true, false);
         } else {
            EndCommand();
         }
      }

      protected override void OnUpdate() {
         if (currentAudioEvent.isStopped()) {
            if (YagaDialogueUIDSU.IsContinueDisabled()) {
               EndCommand(false);
            } else {
               EndCommand();
            }
         }
      }

      protected override void OnEnded() {
         if (currentAudioEvent.isValid()) {
            currentAudioEvent.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
         }
      }
   }

}

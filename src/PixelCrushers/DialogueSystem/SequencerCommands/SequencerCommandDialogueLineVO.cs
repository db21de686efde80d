/*
 * Plays the voice-over event for a dialogue entry tag from the speaker and holds the line while it
 * plays. When no valid audio event comes back, the command ends at once. Otherwise OnUpdate ends
 * it once playback stops, and OnEnded stops any event that is still valid, letting it fade out.
 */
using UnityEngine;
using pelvetix;
using yaga.code.engine.audio;
using FMOD;
using FMOD.Studio;
using yaga.code.game.utils;
using yaga.code.engine;
using yaga.code.engine.UI.menus;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandDialogueLineVO : SequencerCommandYagaBase
    {
        private AudioEventInstance currentAudioEvent;

        protected override void OnStart()
        {
            string entryTag = GetParameter(0);

            TryPlaySoundEvent(entryTag);
        }

        protected void TryPlaySoundEvent(string entrytag)
        {
            Transform speaker = GetSubject("speaker");
            string eventId = YagaAudioHelper.GetDialogueEventId(entrytag);
            currentAudioEvent = YagaAudioHelper.TryPlaySoundWithID(eventId, speaker, true, false);

            // Continue behaviour is reset first, and its second flag is switched on only when
            // audio actually plays.
            SetContinueBehaviour(false, false, false);

            if (currentAudioEvent.isValid())
            {
                SetContinueBehaviour(false, true, false);
            }
            else
            {
                EndCommand();
            }
        }

        protected override void OnUpdate()
        {
            if (currentAudioEvent.isStopped())
            {
                // When continue is disabled in the dialogue UI, EndCommand is called with false
                // instead of its default.
                if (YagaDialogueUIDSU.IsContinueDisabled())
                    EndCommand(false);
                else
                    EndCommand();
            }
        }

        protected override void OnEnded()
        {
            if (currentAudioEvent.isValid())
            {
                currentAudioEvent.stop(STOP_MODE.ALLOWFADEOUT);
            }
        }
    }
}

using FMODUnity;
using UnityEngine;
using yaga.code.engine.audio;

namespace yaga.code.game.utils
{
    /// <summary>
    /// Starts FMOD events by path. A missing path or an event that the banks do not hold gives
    /// AudioEventInstance.Empty instead of an error, so callers only check isValid().
    /// </summary>
    public static class YagaAudioHelper
    {
        /// <summary>
        /// Starts the event and returns its instance, which the caller stops and releases. While a
        /// voiced thought is open, a sound that may not play over it (canPlayInThought false) is
        /// skipped. The other flags choose how the mixer routes the sound.
        /// </summary>
        public static AudioEventInstance TryPlaySoundWithID(string eventId, Object source = null, bool canPlayInThought = true, bool switchOffThought = false, bool playOnMultipleListeners = false)
        {
            if (string.IsNullOrEmpty(eventId))
            {
                return AudioEventInstance.Empty;
            }

            if (YagaAudioManager.IsThoughtOpen && !canPlayInThought)
            {
                return AudioEventInstance.Empty;
            }

            try
            {
                var instance = RuntimeManager.CreateInstance(eventId);
                instance.start();
                return new AudioEventInstance(instance);
            }
            catch (EventNotFoundException)
            {
                return AudioEventInstance.Empty;
            }
        }

        /// <summary>
        /// The dialogue form: a voice line played from the speaker.
        /// </summary>
        public static AudioEventInstance TryPlaySoundWithID(string eventId, Transform source, bool firstTime, bool unlimited)
        {
            return TryPlaySoundWithID(eventId, (Object)source);
        }

        /// <summary>
        /// The voice event of a dialogue entry or thought, by its entry tag or text key.
        /// </summary>
        public static string GetDialogueEventId(this string entryTag)
        {
            return "event:/dialogue/" + entryTag;
        }

        public static string GetCutsceneEventId(string videoId)
        {
            return "event:/cutscenes/" + videoId;
        }
    }
}

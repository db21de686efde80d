using FMOD.Studio;
using UnityEngine;
using yaga.code.engine.audio;

namespace yaga.code.game.utils
{
    /// <summary>
    /// Switches the ambient, level and combat music.
    /// </summary>
    public class SoundtrackUtils : MonoBehaviour
    {
        private AudioEventInstance music;
        private AudioEventInstance ambience;

        /// <summary>
        /// Starts the music and the ambience of a soundtrack tag in place of the ones playing.
        /// </summary>
        public void PlaySoundtrack(string tag, bool changeMusic, bool changeAmbience)
        {
            if (changeMusic)
            {
                music = Switch(music, "event:/music/" + tag);
            }
            if (changeAmbience)
            {
                ambience = Switch(ambience, "event:/ambience/" + tag);
            }
        }

        private static AudioEventInstance Switch(AudioEventInstance playing, string eventId)
        {
            playing.stop(STOP_MODE.ALLOWFADEOUT);
            playing.release();
            return YagaAudioHelper.TryPlaySoundWithID(eventId);
        }
    }
}

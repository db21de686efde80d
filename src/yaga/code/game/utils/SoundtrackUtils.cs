using FMODUnity;
using FMOD.Studio;
using UnityEngine;
using yaga.code.engine.audio;

namespace yaga.code.game.utils
{
    /// <summary>
    /// Switches the ambient, level and combat music. A region's music and ambience are the events
    /// "event:/music/" and "event:/ambience/" followed by its tag.
    /// </summary>
    public class SoundtrackUtils : MonoBehaviour
    {
        [EventRef] public string CombatMusic = "event:/music/combat";
        [EventRef] public string BossMusic = "event:/music/boss";

        private AudioEventInstance music;
        private AudioEventInstance ambience;
        private AudioEventInstance combatMusic;

        public void PlaySoundtrack(string tag, bool changeMusic, bool changeAmbience)
        {
            if (changeMusic)
            {
                Switch(ref music, "event:/music/" + tag);
            }
            if (changeAmbience)
            {
                Switch(ref ambience, "event:/ambience/" + tag);
            }
        }

        public void StopAmbient()
        {
            Switch(ref ambience, null);
        }

        public void PlayCombatMusic(bool isBoss)
        {
            Switch(ref combatMusic, isBoss ? BossMusic : CombatMusic);
        }

        public void StopCombatMusic()
        {
            Switch(ref combatMusic, null);
        }

        /// <summary>
        /// Stops what plays on the channel, then starts the event, if any.
        /// </summary>
        private static void Switch(ref AudioEventInstance channel, string eventPath)
        {
            if (channel.isValid())
            {
                channel.stop(STOP_MODE.ALLOWFADEOUT);
                channel.release();
            }
            channel = YagaAudioHelper.TryPlaySoundWithID(eventPath);
        }
    }
}

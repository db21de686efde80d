using FMODUnity;
using UnityEngine;

namespace yaga.code.game.components
{
    /// <summary>
    /// The looping sound an entity plays while it is enabled; others pause and resume it through
    /// LoopSoundFMODEvent.
    /// </summary>
    public class EntitySoundEffects : MonoBehaviour
    {
        [EventRef]
        public string LoopSound;

        public FMOD.Studio.EventInstance LoopSoundFMODEvent;

        void OnEnable()
        {
            if (string.IsNullOrEmpty(LoopSound))
            {
                return;
            }
            LoopSoundFMODEvent = RuntimeManager.CreateInstance(LoopSound);
            LoopSoundFMODEvent.start();
        }

        void OnDisable()
        {
            LoopSoundFMODEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            LoopSoundFMODEvent.release();
        }
    }
}

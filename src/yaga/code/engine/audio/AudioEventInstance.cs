using FMOD;
using FMOD.Studio;

namespace yaga.code.engine.audio
{
    /// <summary>
    /// A handle to a playing FMOD event, as YagaAudioHelper returns it. A default or Empty value
    /// holds no event: it is not valid and counts as stopped.
    /// </summary>
    public struct AudioEventInstance
    {
        public static readonly AudioEventInstance Empty = new AudioEventInstance();

        private EventInstance instance;

        public AudioEventInstance(EventInstance instance)
        {
            this.instance = instance;
        }

        public bool isValid()
        {
            return instance.isValid();
        }

        public bool isStopped()
        {
            PLAYBACK_STATE state;
            return instance.getPlaybackState(out state) != RESULT.OK || state == PLAYBACK_STATE.STOPPED;
        }

        public void stop(STOP_MODE mode)
        {
            instance.stop(mode);
        }

        public void release()
        {
            instance.release();
        }

        public void clearHandle()
        {
            instance.clearHandle();
        }
    }
}

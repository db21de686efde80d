// Stand-in for the Unity engine's video player: nothing is decoded; a playing clip's time runs on with the frames
// (unscaled, as the player's own clock), and at the clip's length the player loops or stops, and reports it.
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public enum VideoRenderMode { RenderTexture }

    public enum VideoAudioOutputMode { AudioSource, Direct }

    /// <summary>A clip's data: its length in seconds.</summary>
    public sealed class VideoClip : Object
    {
        public double length;
    }

    public sealed class VideoPlayer : Behaviour
    {
        static readonly List<VideoPlayer> playing = new List<VideoPlayer>();

        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public VideoClip clip { get; set; }
        public bool isLooping { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; }
        public double time { get; set; }
        public bool isPrepared { get; private set; }

        static VideoPlayer() => EngineLoop.Updated += Tick;

        public void EnableAudioTrack(ushort trackIndex, bool enabled) { }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }

        public void Prepare() => isPrepared = clip != null;

        public void Play()
        {
            Prepare();
            if (isPrepared && !playing.Contains(this)) playing.Add(this);
        }

        public void Pause() => playing.Remove(this);

        public void Stop()
        {
            playing.Remove(this);
            time = 0d;
            isPrepared = false;
        }

        static void Tick()
        {
            foreach (VideoPlayer player in playing.ToArray())
            {
                if (!player) playing.Remove(player);
                else if (player.isActiveAndEnabled) player.Advance(Time.unscaledDeltaTime);
            }
        }

        void Advance(double seconds)
        {
            time += seconds;
            if (time < clip.length) return;
            if (isLooping) time -= clip.length;
            else
            {
                time = clip.length;
                playing.Remove(this);
            }
            loopPointReached?.Invoke(this);
        }
    }
}

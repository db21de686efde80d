/*
 * Plays a cutscene's VideoClip into a RenderTexture shown on a RawImage, sends its audio track to
 * the local AudioSource, starts a matching audio event and drives subtitles, with a skip prompt
 * that appears on the first input. PlayVideo is a coroutine that activates the object, wires
 * subtitles, creates the VideoPlayer on first use, waits for preparation and then plays; StopVideo
 * undoes this and hides the object. videoIsPlaying becomes true only once playback starts, and
 * false on stop, at the loop point or on a skip.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using yaga.code.game.utils;

namespace yaga.code.game.ui.utils
{
    public class YagaVideoPlayer : MonoBehaviour
    {
        public ControllerAwarePrompt skipPrompt;
        public RenderTexture videoRT;
        public const string SWITCH_VIDEO_FOLDER = "switch_videos";
        public const string PS4_VIDEO_FOLDER = "ps4_videos";

        [SerializeField]
        private bool isLooping;

        private yaga.code.game.behaviours.PlayerController playerController;
        public SubtitleDisplay subtitlePlayer;
        public RawImage videoSurface;
        public RawImage switchVideoSurface;
        private yaga.code.engine.audio.AudioEventInstance videoAudioEvent;
        private VideoPlayer videoPlayer;

        public event System.Action loopPointReached;

        public bool videoIsPlaying { get; private set; }

        public double time
        {
            // Returns 0 until PlayVideo has created the VideoPlayer.
            get
            {
                if (videoPlayer != null)
                {
                    return videoPlayer.time;
                }
                return 0d;
            }
        }

        public void SetPlayerController(yaga.code.game.behaviours.PlayerController pc)
        {
            playerController = pc;
            if (skipPrompt)
            {
                skipPrompt.SetPlayerController(pc, 0f);
            }
        }

        private void Update()
        {
            // The first input while the prompt is hidden shows it and subscribes to its action;
            // the handler unsubscribes when used. skipPrompt must be assigned, as it is not
            // null-checked here.
            if (!skipPrompt.gameObject.activeInHierarchy && YagaInput.HasInputThisFrame())
            {
                skipPrompt.gameObject.SetActive(true);
                skipPrompt.OnUserAction += SkipPrompt_OnUserAction;
            }
        }

        private void SkipPrompt_OnUserAction(ControllerAwarePrompt sender)
        {
            skipPrompt.OnUserAction -= SkipPrompt_OnUserAction;
            skipPrompt.gameObject.SetActive(false);
            // Skipping clears only the flag and awards the achievement; the clip and its audio
            // keep running until StopVideo.
            videoIsPlaying = false;
            YagaGame.CurrentGame.Achievements.AwardAchievement("achievement.no_time_to_read");
        }

        private void StartAudioPlayback(string videoId)
        {
            // Stops a still-valid earlier event with a fade-out so it does not play under the new
            // one, whose id YagaAudioHelper derives from the cutscene asset name.
            if (videoAudioEvent.isValid())
            {
                videoAudioEvent.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            }
            string eventId = YagaAudioHelper.GetCutsceneEventId(videoId);
            videoAudioEvent = YagaAudioHelper.TryPlaySoundWithID(eventId);
        }

        private void StopAudioPlayback()
        {
            if (videoAudioEvent.isValid())
            {
                videoAudioEvent.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            }
        }

        public IEnumerator PlayVideo(yaga.code.game.scriptableobjects.CutsceneData cutscene, Camera targetCamera)
        {
            gameObject.SetActive(true);
            skipPrompt.gameObject.SetActive(false);
            AudioSource audioSource = GetComponent<AudioSource>();
            // Replaces any Inspector value of subtitlePlayer with the SubtitleDisplay on this
            // GameObject, or null if there is none.
            subtitlePlayer = GetComponent<SubtitleDisplay>();
            if (subtitlePlayer)
            {
                subtitlePlayer.subtitlesData = cutscene != null ? cutscene.Subtitle : null;
                subtitlePlayer.videoPlayer = this;
            }
            videoIsPlaying = false;
            videoSurface.gameObject.SetActive(true);
            if (switchVideoSurface)
            {
                switchVideoSurface.gameObject.SetActive(false);
            }
            videoSurface.texture = videoRT;
            if (videoPlayer == null)
            {
                // Created and subscribed once; later calls reuse it, so its loop handler is not
                // hooked twice.
                videoPlayer = gameObject.AddComponent<VideoPlayer>();
                videoPlayer.isLooping = isLooping;
                videoPlayer.loopPointReached += VideoPlayer_loopPointReached;
            }
            videoPlayer.renderMode = VideoRenderMode.RenderTexture;
            videoPlayer.targetTexture = videoRT;
            // With no cutscene or no clip nothing plays and videoIsPlaying stays false, though
            // subtitles are still reset below.
            if (cutscene != null && cutscene.Video != null)
            {
                VideoClip clip = cutscene.Video;
                videoPlayer.clip = clip;
                videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
                videoPlayer.EnableAudioTrack(0, true);
                videoPlayer.SetTargetAudioSource(0, audioSource);
                videoPlayer.Prepare();
                // Yields one frame at a time until preparation finishes, so a caller yielding on
                // this coroutine resumes only after playback has begun.
                while (!videoPlayer.isPrepared)
                {
                    yield return null;
                }
                if (videoPlayer.isPrepared)
                {
                    videoPlayer.Play();
                    videoIsPlaying = true;
                    yaga.code.engine.audio.YagaAudioManager.IsCutscenePlaying = true;
                    StartAudioPlayback(cutscene.name);
                }
            }
            if (subtitlePlayer)
            {
                subtitlePlayer.Reset();
            }
        }

        public void PauseVideo()
        {
            if (videoPlayer != null)
            {
                videoPlayer.Pause();
            }
        }

        public void StopVideo()
        {
            if (videoPlayer != null)
            {
                videoPlayer.Stop();
            }
            // Deactivating the GameObject also halts coroutines running on this component,
            // including an unfinished PlayVideo started on it.
            gameObject.SetActive(false);
            videoIsPlaying = false;
            yaga.code.engine.audio.YagaAudioManager.IsCutscenePlaying = false;
            StopAudioPlayback();
            if (subtitlePlayer)
            {
                subtitlePlayer.Stop();
            }
        }

        private void VideoPlayer_loopPointReached(VideoPlayer source)
        {
            // VideoPlayer raises this at the clip's end whether or not it loops, so with looping
            // on the flag goes false at the first loop.
            videoIsPlaying = false;
        }
    }
}

/*
 * Drives two mirrored fill bars and an animated icon from a character's BadLuckRatio. Each Update
 * handles pending blink events. When the left bar differs from the ratio, Update moves both bars
 * toward it and asks UpdateIcon whether the icon level changed, posting the new idle animation if
 * it did. A blink event plays the current level's blink, and OnEntityEvents returns to idle when
 * that blink completes. Nothing moves until SetStats supplies the stats.
 */
using UnityEngine;
using UnityEngine.UI;
using yaga.code.engine;
using yaga.code.engine.components;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.engine.ui.menus
{
    class UIBadLuckIndicator : YagaBehaviour
    {
        public Image LeftBadLuckIndicator;
        public Image RightBadLuckIndicator;
        public float XPFillSpeed = 0.3f;
        private const string UniqueName = "UIBadLuckIndicator";
        CharacterStats ivanStats;
        float updatetimelapse;
        AnimationPlayback animPlayback;
        public Entity BadLuckPlayback;
        /// <summary>
        /// These hold the current level's animation names. idleLevel also serves as the marker
        /// UpdateIcon compares against to detect a level change.
        /// </summary>
        string blinkLevel = "blink_level1";
        string idleLevel = "idle_level1";

        public override void GetReferences()
        {
            base.GetReferences();
            // animPlayback must be fetched before UpdateIcon runs, because UpdateIcon writes its
            // default animation name.
            animPlayback = BadLuckPlayback.GetComponent<AnimationPlayback>();

            BadLuckPlayback.RegisterForEvents(OnEntityEvents);

            // This returns false unless SetStats was called before GetReferences.
            if (UpdateIcon())
            {
                BadLuckPlayback.PostSelfEvent((uint)AnimationEvents.AnimationChanged, new AnimationChangingEventArgs() { AnimationName = idleLevel, Loop = true, DoNothingIfSameAnimation = true });
            }
        }

        public override void OnDestroy()
        {
            BadLuckPlayback.UnregisterFromEvents(OnEntityEvents);
            base.OnDestroy();
        }
        public void SetStats(CharacterStats stats)
        {
            ivanStats = stats;
        }
        // Update is called once per frame
        void Update()
        {
            // Called every frame so that pending blink events reach HandleBlinkEvent under this
            // component's UniqueName.
            Globals.Instance.Events.ProcessPersistentEvents(GameEventsProcessor.EventIdToId(GameEvents.BlinkBadLuckIndicator), UniqueName, HandleBlinkEvent);
            // The Unity bool check is false for missing or destroyed stats. Only the left bar is
            // compared, since both bars always get the same value.
            if (ivanStats && LeftBadLuckIndicator.fillAmount != ivanStats.BadLuckRatio)
            {
                float toValue = ivanStats.BadLuckRatio;
                // The lerp factor builds up each frame. At 60 fps with XPFillSpeed 0.3, it grows
                // by 0.005 per frame. Because the start point is the current fill, rising bars
                // ease in and reach the target once the factor hits 1.
                updatetimelapse += YagaTime.GetElapsedTime() * XPFillSpeed;
                float value = Mathf.Lerp(LeftBadLuckIndicator.fillAmount,toValue,updatetimelapse);
                LeftBadLuckIndicator.fillAmount = value;
                RightBadLuckIndicator.fillAmount = value;
                // This snaps to the target and resets the factor. When the ratio falls, the bar is
                // already at or above the target after the first step, so a decrease jumps
                // immediately.
                if (LeftBadLuckIndicator.fillAmount >= toValue)
                {
                    LeftBadLuckIndicator.fillAmount = ivanStats.BadLuckRatio;
                    RightBadLuckIndicator.fillAmount = ivanStats.BadLuckRatio;
                    updatetimelapse = 0;
                }
                if (UpdateIcon())
                {
                    BadLuckPlayback.PostSelfEvent((uint)AnimationEvents.AnimationChanged, new AnimationChangingEventArgs() { AnimationName = idleLevel, Loop = true, DoNothingIfSameAnimation = true });
                }
            }
        }

        /// <summary>
        /// Maps the ratio to a level: at least 1 gives level 4, at least 0.66 gives level 3, at
        /// least 0.33 gives level 2, and at least 0 gives level 1. For example, 0.5 gives level 2.
        /// It returns true only when the level actually changes, and returns false for negative
        /// ratios.
        /// </summary>
        private bool UpdateIcon()
        {
            if (ivanStats == null)
            {
                return false;
            }

            if (ivanStats.BadLuckRatio >= 1)
            {
                // Level 4 leaves blinkLevel as it was. HandleBlinkEvent does not blink when the
                // ratio is exactly 1.
                if (idleLevel !=  "idle_level4" )
                {
                    idleLevel = "idle_level4";
                    animPlayback.defaultAnimationName = "idle_level4";
                    return true;
                }
            }
            else if (ivanStats.BadLuckRatio >= 0.66)
            {
                if (idleLevel != "idle_level3")
                {
                    blinkLevel = "blink_level3";
                    idleLevel = "idle_level3";
                    animPlayback.defaultAnimationName = "idle_level3";
                    return true;
                }

            }
            else if (ivanStats.BadLuckRatio >= 0.33)
            {
                if (idleLevel != "idle_level2")
                {
                    blinkLevel = "blink_level2";
                    idleLevel = "idle_level2";
                    animPlayback.defaultAnimationName = "idle_level2";
                    return true;
                }

            }
            else if (ivanStats.BadLuckRatio >= 0)
            {
                if (idleLevel != "idle_level1")
                {
                    blinkLevel = "blink_level1";
                    idleLevel = "idle_level1";
                    animPlayback.defaultAnimationName = "idle_level1";
                    return true;
                }

            }
            return false;
        }

        private void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == (uint)AnimationEvents.AnimationEventTriggered)
            {

                // get animation args
                AnimationEventArgs animArgs = eventArgs as AnimationEventArgs;

                // Only these three blink names lead back to idle.
                if (animArgs.AnimationName == "blink_level1" || animArgs.AnimationName == "blink_level2" || animArgs.AnimationName == "blink_level3")
                {
                    if (animArgs.AnimationEvent == "Complete")
                    {
                        // Once a blink completes, the current idle loop is restored.
                        BadLuckPlayback.PostSelfEvent((uint)AnimationEvents.AnimationChanged, new AnimationChangingEventArgs() { AnimationName = idleLevel, Loop = true, DoNothingIfSameAnimation = true });
                    }
                }
            }
        }

        private void HandleBlinkEvent(YagaEventArgs eventArgs)
        {
            // The blink is posted as a loop and is replaced by idle when OnEntityEvents sees its
            // Complete event.
            if (ivanStats.BadLuckRatio != 1)
            {
				BadLuckPlayback.PostSelfEvent((uint)AnimationEvents.AnimationChanged, new AnimationChangingEventArgs() { AnimationName = blinkLevel, Loop = true, DoNothingIfSameAnimation = true });
				YagaAudioHelper.TryPlaySoundWithID("event:/ui/gain_bad_luck");
			}
        }

    }
}

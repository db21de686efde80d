/*
 * Plays FMOD sounds for a Spine skeleton. Each animation start stops the previous sound and plays
 * one named after the new animation. Spine events listed in triggerEvents fire extra one-shot
 * sounds. Event IDs are built from objectId plus the animation or event name. Only the
 * animation-start sound is kept in currentActiveSound, so only that one is stopped when the
 * component is disabled or destroyed.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using yaga.code.engine.audio;
using yaga.code.game.utils;
using AnimationState = Spine.AnimationState;

public class SpineAnimSounds : MonoBehaviour
{
  [Header("Auto Link")]
  public string objectId;
  public List<string> triggerEvents;
  public bool PlayIdleOnEveryStart;

  public SkeletonAnimation skeletonAnimation;
  private AudioEventInstance currentActiveSound;
  private string currentPlayingAnimation;

  private void Start()
  {
    // Whatever is assigned to the public skeletonAnimation field is replaced by the component on
    // this object, and both Spine handlers are attached once here.
    skeletonAnimation = GetComponent<SkeletonAnimation>();
    skeletonAnimation.AnimationState.Event += animation_Event;
    skeletonAnimation.AnimationState.Start += animation_Start;
  }

  protected virtual string GetSfxEventId(string sfx_id)
  {
    // With objectId "door" and sfx_id "open" this yields "event:/sfx/door_open".
    return $"event:/sfx/{objectId}_{sfx_id}";
  }

  protected AudioEventInstance TryPlaySound(string animationId)
  {
    // A null or empty objectId silences this object entirely; callers get AudioEventInstance.Empty
    // instead of a playing sound.
    if (string.IsNullOrEmpty(objectId))
    {
      return AudioEventInstance.Empty;
    }

    string smallCaseId = GetSfxEventId(animationId);
    return YagaAudioHelper.TryPlaySoundWithID(smallCaseId, gameObject);
  }

  private void StopSound(AudioEventInstance savedEvent)
  {
    if (savedEvent.isValid())
    {
      savedEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
      savedEvent.release();
      savedEvent.clearHandle();
    }

    // Cleared even when no valid sound was playing, so the next idle start is treated as a new
    // animation rather than a repeat.
    currentPlayingAnimation = null;
  }

  void animation_Event(TrackEntry trackEntry, Spine.Event e)
  {
    string animationName = e.Data.name;
    // Sounds started here are not stored, so StopSound never cuts them off.
    if (triggerEvents.Contains(animationName))
    {
      TryPlaySound(animationName);
    }
  }

  void animation_Start(TrackEntry trackEntry)
  {
    string animationName = trackEntry.Animation.Name;

    // A repeated idle start keeps the running idle sound unless PlayIdleOnEveryStart is set. The
    // sound restarts only once the previous one has stopped or its handle is no longer valid.
    if (!PlayIdleOnEveryStart && currentPlayingAnimation == animationName && animationName == "idle")
    {
      if (currentActiveSound.isStopped() || !currentActiveSound.isValid())
      {
        currentActiveSound = TryPlaySound(animationName);
        currentPlayingAnimation = animationName;
      }

      return;
    }

    StopSound(currentActiveSound);
    currentActiveSound = TryPlaySound(animationName);
    currentPlayingAnimation = animationName;
  }

  void OnDisable()
  {
    StopSound(currentActiveSound);
  }

  public void OnDestroy()
  {
    StopSound(currentActiveSound);
  }
}

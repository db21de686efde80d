/*
 * Plays FMOD character sounds in response to messages sent to the owning entity. A hit plays
 * "onhit", and timeline animation events can play footsteps, a tracked per-animation sound, or
 * listed one-shot sounds. Every sound path is built from characterId plus a suffix, and nothing
 * plays while characterId is empty. Only the sound started by a "Start" event is kept, so it can
 * be stopped when the next one starts or when the component is disabled or destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.audio;
using yaga.code.game.managers.animationState;
using yaga.code.game.utils;

public class CharacterSounds : YagaBehaviour
{
    [Header("Auto Link")]
    public string characterId;
    
    public List<string> oneShotEvents;

    private AudioEventInstance currentActiveSound;

    protected virtual string GetCharacterSfxEventId(string animationId)
    {
        // With characterId "wolf" and animationId "onhit" this gives
        // "event:/characters/wolf/wolf_onhit".
        return $"event:/characters/{characterId}/{characterId}_{animationId}";
    }

    protected AudioEventInstance TryPlayCharacterSound(string animationId)
    {
        if (string.IsNullOrEmpty(characterId))
        {
            return AudioEventInstance.Empty;
        }

        string soundEventPath = GetCharacterSfxEventId(animationId);
		var sound = YagaAudioHelper.TryPlaySoundWithID(soundEventPath, this.gameObject);

        return sound;
    }

    void StopSound(AudioEventInstance savedEvent)
    {
        // Stop, release and clear run only when the instance reports itself valid; otherwise the
        // call does nothing.
        if (savedEvent.isValid())
        {
            savedEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            savedEvent.release();
            savedEvent.clearHandle();
        }
    }

    protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
        if (!enabled)
        {
            return;
        }

        base.OnSelfEvent(eventId, eventArgs);
		if (eventId == Events.MESSAGE_HIT) // hit
		{
			this.TryPlayCharacterSound("onhit");
		}

        if (eventId == Events.MESSAGE_TIMELINE_ANIMATION_EVENT) //timeline event
        {
			AnimationEventArgs args = eventArgs as AnimationEventArgs;
			string animationName = args.AnimationName;
			string eventName = args.AnimationEvent;

            if (eventName == "Footstep")
            {
                TryPlayCharacterSound("footstep");
            }


            // Stopping the previous tracked sound first keeps only one animation sound tracked at
            // a time, and each new Start replaces it.
            if (eventName == "Start" )
            {
                //start or loop animation
                StopSound(currentActiveSound);
                currentActiveSound = TryPlayCharacterSound(animationName);
            }

            if (oneShotEvents != null && oneShotEvents.Count > 0)
            {
                //init composed strings
                string event2Test = animationName + "_" + eventName;
				// Animation "Attack" with event "Swing" gives "attack_swing", so entries in
				// oneShotEvents must be lower case to match. Footstep and Start events also go
				// through this check.
				event2Test = event2Test.ToLower();

                if (oneShotEvents.Contains(event2Test))
                {
                    TryPlayCharacterSound(event2Test);
                }
            }
        }
    }

    public override void OnDestroy()
    {
        StopSound(currentActiveSound);
        base.OnDestroy();
    }

    private void OnDisable()
    {
        StopSound(currentActiveSound);
    }
}

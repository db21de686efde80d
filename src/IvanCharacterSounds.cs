/*
 * Plays Ivan's character sounds. Animation sound ids map to Ivan's own event folder, and a
 * HammerReturned self-event plays the "hammer_catch" sound after the base handling.
 */
using FMODUnity;
using Spine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.utils;
using UnityEngine;

public class IvanCharacterSounds : CharacterSounds
{
	[EventRef]
	public string HammerReturnedSoundID;

	protected override string GetCharacterSfxEventId(string animationId)
	{
		// Only the animation id fills the path. For example, "attack" gives
		// "event:/ivan/ivan_attack".
		return string.Format("event:/ivan/ivan_{1}", characterId, animationId);
	}

	protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
    {
		base.OnSelfEvent(eventId, eventArgs);
        switch (eventId) 
        {
            case (uint)CommonEventTypes.HammerReturned:
                TryPlayCharacterSound("hammer_catch");
                break;
            default:
                break;
        }
	}
}

/*
 * Shows Ivan's thoughts in a speech bubble parented to him. A thought starts through a
 * ThinkOutLoud overload or a ThinkOutLoud self-event. OnUpdate hides it when its voice audio ends,
 * or for unvoiced thoughts, once the bubble has finished animating and a time limit passes or Ivan
 * moves too far from the thought's origin. YagaAudioManager.IsThoughtOpen is raised while thought
 * audio plays and lowered when that audio ends or is replaced.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.audio;
using yaga.code.game.utils;
using yaga.code.game.ui;

namespace yaga.code.game.behaviours
{
	public class IvanDialogue : YagaBehaviour
	{
		public SpeechBubble SpeechBubbleGO;
		public Vector2 SpeechBubbleOffset;

		string currentText;
		private SpeechBubble speechBubble;
		private float timeToSilent;
		Vector3 thoughtOrigin;
		float distanceToSilent;
		bool thinking;
		bool waitUntilAudioEnds;
        AudioEventInstance thoughtAudio;

		public override void GetReferences()
		{
			// The bubble is spawned once, pinned in place and hidden before any thought is shown.
			speechBubble = SpeechBubbleGO.Spawn<SpeechBubble>();
			speechBubble.StaticPosition = true;

			speechBubble.gameObject.name = "ivan_speech_bubble";
			speechBubble.transform.SetParent(transform);
			speechBubble.transform.localPosition = SpeechBubbleOffset;
			speechBubble.Hide(true);
		}

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);
			switch(eventId)
			{
				case (uint)CommonEventTypes.ThinkOutLoud:
					ThinkOutLoud(eventArgs);
					break;
					
				default:
					break;
			}
		}

		public override void OnUpdate()
		{
			base.OnUpdate();
			if(thinking)
			{
                // The bubble flips when Ivan is to the left of the thought's origin.
                bool left = this.transform.position.x < thoughtOrigin.x;

				speechBubble.CurrentParentOrientation = transform.localScale.x;
				speechBubble.Flipped = left;

				// Voiced thoughts ignore the time and distance limits. They close only when the
				// audio instance is invalid or stopped.
				if (waitUntilAudioEnds)
				{
					if (!thoughtAudio.isValid() || thoughtAudio.isStopped())
					{
						thinking = false;
                        waitUntilAudioEnds = false;
						
                        speechBubble.Hide();
                        YagaAudioManager.IsThoughtOpen = false;
                        thoughtAudio = AudioEventInstance.Empty;
					}
				}
				else
                {

                    if (speechBubble.FinishedAnimation)
                    {
						// The countdown starts only after the show animation finishes. With a
						// limit of 2, the bubble stays 2 s of game time past that point.
						timeToSilent -= YagaTime.GetElapsedGameTime();
						float distanceToThought = Vector2.Distance(transform.position, thoughtOrigin);
						if (timeToSilent < 0.0f || distanceToThought > distanceToSilent)
						{
							thinking = false;
							speechBubble.Hide();
						}
					}
                }
			}
		}

		public void ThinkOutLoud(string text, string thinkerName)
		{
			// Uses Ivan's own position as the thought's origin.
			ThinkOutLoud(text, thinkerName, transform.position);
		}

		public void ThinkOutLoud(string text, string thinkerName, Vector3 source)
		{
			currentText = text;
			thoughtOrigin = source;
			// Text-only overloads use fixed limits of 5 units from the source or 2 s. They leave
			// waitUntilAudioEnds unchanged, so a voiced thought still playing keeps deciding when
			// the bubble hides.
			distanceToSilent = 5.0f;
			timeToSilent = 2.0f;

			speechBubble.SetText(currentText);
			speechBubble.Show(name: thinkerName);
			thinking = true;
		}

		public void ThinkOutLoud(YagaEventArgs eventArgs)
		{
			var thinkEventArgs = eventArgs as ThinkOutLoudEventArgs;
			currentText = thinkEventArgs.Text;
			thoughtOrigin = thinkEventArgs.ThoughtOrigin;
			distanceToSilent = thinkEventArgs.DistanceToForget;
			timeToSilent = thinkEventArgs.TimeToForget;

			speechBubble.SetText(currentText);
			speechBubble.Show(name: thinkEventArgs.ThinkerName);
			thinking = true;
            
            // The audio event id is derived from the thought's text key.
            string dialogueSoundEvent = thinkEventArgs.TextKey.GetDialogueEventId();
            var entityGameObject = this.entity.gameObject;

            // @HACK: this is a hack that allows Eddie's visions to have priority over Ivan's voice.
            if(thoughtAudio.isValid())
			{
                thoughtAudio.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
				thoughtAudio = AudioEventInstance.Empty;
				YagaAudioManager.IsThoughtOpen = false;
			}

			thoughtAudio = YagaAudioHelper.TryPlaySoundWithID(dialogueSoundEvent, entityGameObject, canPlayInThought: true, switchOffThought: false);
            // If playback gives no valid instance, the thought falls back to the time and distance
            // limits.
            if(thoughtAudio.isValid())
			{
                waitUntilAudioEnds = true;
				YagaAudioManager.IsThoughtOpen = true;
            }
			else
			{
                waitUntilAudioEnds = false;
			}
		}
	}
}

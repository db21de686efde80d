/*
 * Shows a localised thought when the player's sensor reports an approach, and hides the bubble
 * when the player leaves. The thought appears either in a speech bubble this component owns or
 * through a think-out-loud event sent to the sensed entity. Optionally it keeps a linked dialogue
 * prompt inactive while enabled and reactivates it OverrideWait seconds after the thought starts,
 * or at once when the player leaves. With DisableAfterShowing set, the whole object is deactivated
 * when the player leaves.
 */
using yaga.code.engine;
using yaga.code.engine.events_enum;
using yaga.code.game.ui;
using yaga.code.game.utils;
using UnityEngine;
using System.Collections;

namespace yaga.code.game.behaviours
{
    public class ThoughtGiver : YagaBehaviour
	{
		public SpeechBubble SpeechBubbleGO;

		public Vector2 SpeechBubbleOffset;

		public string Name;

		public string ThoughtText;

		public float DistanceToForget;

		public float TimeToForget;

		public bool StaticPosition = true;

		public bool HasTail = true;

		public bool TriggerOnSelf = true;

		public bool DisableAfterShowing = false;
		
		// for optional specific use cases (e.g. forcing a speech to play before dial/prompts fire up)
		public bool OverrideDialEncWhileOn = false;

		public GameObject DialToOverridePrompt;
		
		public float OverrideWait = 2.5f;

		private SpeechBubble speechBubble;

		private void OnEnable()
		{
			if (OverrideDialEncWhileOn && DialToOverridePrompt)
			{
				DialToOverridePrompt.SetActive(false);
			}
		}

		public override void GetReferences()
		{
			base.GetReferences();

			// The bubble is spawned once, parented at SpeechBubbleOffset, and hidden at once, so
			// it stays invisible until an approach.
			this.speechBubble = SpeechBubbleGO.Spawn();
			this.speechBubble.gameObject.name = "speech_bubble";
			this.speechBubble.transform.SetParent(this.transform);
			this.speechBubble.transform.localPosition = this.SpeechBubbleOffset;

			this.speechBubble.Hide(true, 0f);
		}

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);

			switch (eventId)
			{
				case Events.YAGASENSE_PLAYER_APPROACH:
					this.PlayerApproached(eventArgs);
					break;
				case Events.YAGASENSE_PLAYER_LEFT:
					this.PlayerLeft();
					break;
			}
		}

		private void PlayerApproached(YagaEventArgs eventArgs)
		{
			SensorEventArgs sensorArgs = eventArgs as SensorEventArgs;

			// ThoughtText is a localisation key; if no string is found nothing happens, including
			// the prompt override.
			if(LocalizedStrings.TryGetString(this.ThoughtText, out string localisedText, true))
			{
				if (OverrideDialEncWhileOn && DialToOverridePrompt)
				{
					StartCoroutine(UseDialogueOverride());
				}
				
				if(this.TriggerOnSelf)
				{
					this.speechBubble.SetText(localisedText);

					this.speechBubble.StaticPosition = this.StaticPosition;

					this.speechBubble.Show(this.HasTail, this.Name, false);
				}
				else
				{
					EntityStore entityStore = Globals.Instance.EntityStore;

					Entity otherEntity = entityStore.GetEntityFromId(sensorArgs.OtherEntityId);

					if (otherEntity == null)
					{
						// we ain't gonna find another entity.
						return;
					}

					// ThinkerName is the receiving entity's own name, not Name; the forget
					// distance and time are passed on for that entity to use.
					otherEntity.PostSelfEvent(Events.YAGASENSE_THOUGHT_OUT_LOUD, new ThinkOutLoudEventArgs
							{
								TextKey = ThoughtText,
								Text = localisedText,
								ThinkerName = otherEntity.EntityName,
								ThoughtOrigin = this.transform.position,
								DistanceToForget = this.DistanceToForget,
								TimeToForget = this.TimeToForget,
								StaticPosition = this.StaticPosition
							});
				}
				
			}
		}

		
		
		private IEnumerator UseDialogueOverride()
		{
			yield return new WaitForSeconds(OverrideWait);
			DialToOverridePrompt.SetActive(true);
		}


		private void PlayerLeft()
		{
			this.speechBubble.Hide(false, 0f);

			if (OverrideDialEncWhileOn && DialToOverridePrompt)
			{
				DialToOverridePrompt.SetActive(true);
			}
			
			if (DisableAfterShowing) 
			{
				// Deactivating the object also stops a still-pending UseDialogueOverride
				// coroutine, but the prompt has already been reactivated above.
				gameObject.SetActive(false);
			}
		}
	}
}

/*
 * Shows a pooled greeting bubble when the player enters this object's ColliderSensor, and scales
 * it away on exit, in response to PlayerEntered and PlayerExited self-events. The bubble is
 * spawned from GameFeelTweakables when first needed and reused while it exists. It is recycled
 * after the exit tween, on destroy, or at once when ActorHidden reports the speaker as not shown.
 */
using DG.Tweening;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.scriptableobjects;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours.dialogue
{
	// Needs no references because it's a self-event handler
	[RequireComponent(typeof(ColliderSensor))]
	internal class GreetingMessage : YagaBehaviour
	{
		/// <summary>
		/// Lifts the bubble half a unit above speech_bubble_origin.
		/// </summary>
		private Vector3 greetingVSpeechOffset = new Vector3(0, 0.5f, 0);
		private GameObject greetingObject;
        public GameObject optionalGOCheck;
        public bool bypassVisibilityCheck;

		public override void OnDestroy()
		{
			base.OnDestroy();

			if (greetingObject)
				greetingObject.Recycle();
		}

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			if (Globals.Instance == null)
				return;

			base.OnSelfEvent(eventId, eventArgs);
			if (eventId == (uint)EventID.PlayerEntered)
			{
				if (this.ActorHidden())
				{
					this.ForceHideGreeting();
					return;
				}

				GameFeelTweakables gft = Globals.Instance.GameFeelTweakables;
				if (gft.GreetingBubblePrefab == null)
					return;

				if (greetingObject == null)
					greetingObject = gft.GreetingBubblePrefab.Spawn(this.transform, Vector3.zero);

				// DOKill stops a running exit tween without completing it, so its recycle callback
				// does not run on the reused bubble.
				greetingObject.transform.DOKill();
				greetingObject.SetActive(true);
				greetingObject.transform.localScale = Vector3.zero;
				this.TryToMatchSpeechBubbleLocation();

				Tween tween = greetingObject.transform.DOScale(1f, 0.3f).SetEase(Ease.OutElastic);
				tween.easeOvershootOrAmplitude = 0.1f;
			}

			if (eventId == (uint)EventID.PlayerExited)
			{
				if (this.ActorHidden())
				{
					if (greetingObject)
						this.ForceHideGreeting();
					return;
				}

				if (greetingObject)
				{
					greetingObject.transform.DOScale(0f, 0.3f).OnComplete(() =>
					{
						this.RecycleMe();
					});
				}
			}
		}

		/// <summary>
		/// Moves the bubble above the conversant's speech_bubble_origin when one is found;
		/// otherwise it stays at its spawn position.
		/// </summary>
		private void TryToMatchSpeechBubbleLocation()
		{
			if (this.GetComponentInParent<DialogueEncounter>() != null && this.GetComponentInParent<DialogueEncounter>().conversantTransform != null)
            {
                Transform speechBubbleOrigin = this.GetComponentInParent<DialogueEncounter>().conversantTransform.FindDeepChild("speech_bubble_origin");

                if (speechBubbleOrigin)
                    greetingObject.transform.position = speechBubbleOrigin.position + greetingVSpeechOffset;
            }
		}

		/// <summary>
		/// Hides a leftover bubble when this object is enabled again while its actor is hidden.
		/// </summary>
		private void OnEnable()
		{
			if (greetingObject && this.ActorHidden())
				ForceHideGreeting();
		}

		private void ForceHideGreeting()
		{
			if (greetingObject)
			{
				greetingObject.transform.localScale = Vector3.zero;
				RecycleMe();
			}
		}

		private void RecycleMe()
		{
			greetingObject.Recycle();
			greetingObject = null;
		}

        /// <summary>
        /// With bypassVisibilityCheck it never reports hidden. Otherwise the first Renderer under
        /// the encounter's parent, inactive ones included, counts as hidden when no camera sees it.
        /// When optionalGOCheck is set, its activeSelf alone decides the result, overriding the
        /// renderer check.
        /// </summary>
        private bool ActorHidden()
        {
            if (this.bypassVisibilityCheck)
                return false;

            bool hidden = false;
            if (this.GetComponentInParent<DialogueEncounter>() != null)
            {
                Transform conversationHolder = this.GetComponentInParent<DialogueEncounter>().transform.parent;
                if (conversationHolder.GetComponentInChildren<Renderer>(true) != null)
                {
                    Renderer rend = conversationHolder.GetComponentInChildren<Renderer>(true);
                    if (!rend.isVisible)
                        hidden = true;
                }
            }
                
            if (this.optionalGOCheck != null)
                hidden = !this.optionalGOCheck.activeSelf;
            
            return hidden;
        }
	}
}

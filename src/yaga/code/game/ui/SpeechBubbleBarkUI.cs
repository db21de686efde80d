/*
 * Adds scale animations and UI sounds to the Dialogue System's standard bark UI. Each bark pops
 * bubbleRoot up from zero with an elastic ease, and hiding shrinks it with an exponential ease.
 */
using UnityEngine;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem.UnityGUI;
using PixelCrushers.DialogueSystem;
using DG.Tweening;
using yaga.code.game.utils;
using yaga.code.game.enums;

namespace yaga.code.game.ui
{
	public class SpeechBubbleBarkUI : StandardBarkUI
	{
		[Header("Layout")]
		public bool HideOnStart;
		public bool Flipped;

		[Header("Animated Elements")]
		public RectTransform bubbleRoot;
		public RectTransform canvasTransform;

		public override void Bark(Subtitle subtitle)
		{
			base.Bark(subtitle);
			float time = 0.5f;
            YagaEventsHelper.PostUISoundEvent(UISfx.SpeechBubbleOpen);
            // Snapping to zero before the tween makes every bark pop from nothing, even one that
            // arrives while a bubble is already showing.
            bubbleRoot.localScale = Vector3.zero;
			EaseGO(bubbleRoot.gameObject, time, 1f, 0.1f, Ease.OutElastic);
		}

		public override void Hide()
		{
			float time = 0.5f;
            YagaEventsHelper.PostUISoundEvent(UISfx.SpeechBubbleClose);
            EaseGO(bubbleRoot.gameObject, time, 0, 0, Ease.InExpo);
			base.Hide();
		}

		public void Awake()
		{
			if (Application.isPlaying && HideOnStart)
			{
				bubbleRoot.localScale = Vector3.zero;
			}
		}

		private void EaseGO(GameObject go, float time, float targetScale, float overshoot, Ease ease, float delay = 0)
		{
			Tweener tween = go.transform.DOScale(targetScale, time);
			tween.easeOvershootOrAmplitude = overshoot;
			tween.SetEase(ease);
			tween.SetDelay(delay);
		}
	} 
}

/*
 * Scales its own RectTransform in and out with DOTween and plays the open and close UI sounds.
 * Only one tween is tracked, and each new one kills the last, so a hide started in the middle of a
 * show takes over at once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using yaga.code.game.enums;
using yaga.code.game.utils;

namespace yaga.code.game.ui
{
	public class SpeechBubbleAnimations : MonoBehaviour
	{
		public float Duration = 0.5f;

		private RectTransform rootTransform;
		private Tween activeTween;

		public void Awake()
		{
			rootTransform = gameObject.GetComponent<RectTransform>();
		}

		public void ShowBubble()
		{
            YagaEventsHelper.PostUISoundEvent(UISfx.SpeechBubbleOpen);
			// Showing uses half of Duration.
			EaseGOScale(rootTransform.gameObject, Duration*0.5f, 1, 0, Ease.OutExpo);
		}

		public void HideBubble()
		{
            YagaEventsHelper.PostUISoundEvent(UISfx.SpeechBubbleClose);
            EaseGOScale(rootTransform.gameObject, Duration, 0, 0, Ease.InExpo);
		}

		public void StayHidden()
		{
			rootTransform.localScale = Vector3.zero;
		}

		public void AnimationEnd()
		{
		}

		private void EaseGOScale(GameObject go, float time, float targetScale, float overshoot, Ease ease)
		{
			if (activeTween != null)
			{
				activeTween.Kill();
			}

			activeTween = go.transform.DOScale(targetScale, time);
			activeTween.easeOvershootOrAmplitude = overshoot;
			activeTween.SetEase(ease);
		}
	}
}

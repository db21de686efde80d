/*
 * Each LateUpdate keeps the bubble inside its canvas with a 50-unit margin and leaves room above
 * it for the text. It then flips the tail and slides slidingRect so the text stays within the same
 * bounds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace yaga.code.game.ui
{
	public class SpeechBubblePositioner : MonoBehaviour
	{
		public bool forceFaceRight = false;
		public bool forceFaceLeft = false;
		public Image tailImage;
		public RectTransform textRect;//for bubbles
		public RectTransform slidingRect;//for bubbles

		public float prefferedTailRelativePosition = 0.25f;

		private const float titleOffset = 50f;

		private void LateUpdate()
		{
			ComputePositions();
		}

		public void ComputePositions()
		{
			RectTransform rt = GetComponent<RectTransform>();
			Vector3 desiredPos = rt.localPosition;
			RectTransform screeen = GetComponentInParent<Canvas>().GetComponent<RectTransform>();

			Vector2 boundsMin = -screeen.sizeDelta * 0.5f + titleOffset * Vector2.one;
			Vector2 boundsMax = screeen.sizeDelta * 0.5f - titleOffset * Vector2.one;
			// For example, a 1080-high canvas, 100-high text and a 20-high rect give a top limit
			// of 540 - 50 - 220 = 270.
			boundsMax.y = boundsMax.y - (textRect.sizeDelta.y + rt.sizeDelta.y + titleOffset + titleOffset);

			// The clamp goes through Vector2, so the z of localPosition becomes 0.
			desiredPos = Vector2.Max(desiredPos, boundsMin);
			desiredPos = Vector2.Min(desiredPos, boundsMax);

			rt.localPosition = desiredPos;

			float maxXPos = -(desiredPos.x - boundsMin.x);
			float minXPos = -textRect.sizeDelta.x + (boundsMax.x - desiredPos.x);

			Vector2 sliderPos = slidingRect.anchoredPosition;

			Vector3 localScale = tailImage.rectTransform.localScale;

			// forceFaceRight wins over any position, while forceFaceLeft decides only x == 0,
			// because negative x takes this branch first. At x == 0 with neither flag set, the
			// slider and tail keep their current values.
			if (desiredPos.x < 0 || forceFaceRight)
			{
				localScale.x = 1f;
				// With 400-wide text the preferred slide is -100, but when the bubble is 60 units
				// from the left bound, maxXPos is -60 and wins.
				sliderPos.x = Mathf.Max(maxXPos, -textRect.sizeDelta.x * prefferedTailRelativePosition);
			}
			else if (desiredPos.x > 0 || forceFaceLeft)
			{
				localScale.x = -1f;
				sliderPos.x = Mathf.Min(minXPos, -textRect.sizeDelta.x * (1 - prefferedTailRelativePosition));
			}

			slidingRect.anchoredPosition = sliderPos;

			tailImage.rectTransform.localScale = localScale;
		}
	}
}

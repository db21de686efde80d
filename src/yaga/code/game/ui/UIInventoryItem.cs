/*
 * Displays one inventory slot's sprite. When the slot is marked as having a passive effect, it
 * shows the active frame and shakes the sprite each frame. Otherwise the sprite is held at its
 * local origin.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace yaga.code.game.ui
{
	public class UIInventoryItem : MonoBehaviour
	{
///////////////////////////// since this is a fixed size element we're gonna leave like this but if needed we can expose this
		private const float PassiveShakeIntensity = 1f;
		private const float PassiveShakeSmoothing = 0.5f;
		
		public Image ImageSlot;
		public RectTransform ActiveFrame;
		
		private bool HasPassiveEffect = false;
		
		void Start ()
		{
		}

		public void SetHasPassiveEffect(bool value)
		{
			HasPassiveEffect = value;
			ActiveFrame.gameObject.SetActive(value);
		}

		public void SetItemSprite(Sprite s)
		{
			ImageSlot.sprite = s;
		}

		private void Update ()
		{
			if (HasPassiveEffect)
			{
				Vector2 randomAmount = UnityEngine.Random.insideUnitCircle * PassiveShakeIntensity;
				// Each frame moves halfway toward a new random point within radius 1, which
				// smooths the shake instead of jumping.
				ImageSlot.transform.localPosition = Vector3.Lerp(ImageSlot.transform.localPosition, randomAmount, PassiveShakeSmoothing);
			}
			else
			{
				ImageSlot.transform.localPosition = Vector3.zero;
			}
		}
	}
}

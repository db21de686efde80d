/*
 * Keeps a button non-interactable for a number of updates after Initialize, then enables it.
 */
namespace yaga.code.game.behaviours
{
	using yaga.code.engine;
	using UnityEngine;
	using UnityEngine.UI;

	[RequireComponent(typeof(UnityEngine.UI.Button))]
	internal class ButtonActionDelayed : YagaBehaviour
	{
		private float remainingFrames;
		private UnityEngine.UI.Button button;
		public float NrFrames = 1.0f;

		public override void GetReferences()
		{
			base.GetReferences();

			this.button = this.GetComponent<Button>();
			this.button.interactable = false;
		}

		public override void Initialize()
		{
			base.Initialize();
			this.button.interactable = false;

			this.remainingFrames = this.NrFrames;
		}

		public override void OnUpdate()
		{
			base.OnUpdate();
			if (this.remainingFrames < 0)
			{
				return;
			}

			// With NrFrames 1 the counter goes from 1 to 0 on the first update and from 0 to -1 on
			// the second, so the button becomes interactable on the second update.
			this.remainingFrames--;

			if (this.remainingFrames < 0)
			{
				this.button.interactable = true;
			}
		}
	}
}

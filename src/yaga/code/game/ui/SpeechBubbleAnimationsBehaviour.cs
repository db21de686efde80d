/*
 * Lets an Animator drive SpeechBubbleAnimations. Entering a state named Show or Hide calls
 * ShowBubble or HideBubble on the animator's object; other states, or a missing component, do
 * nothing.
 */
using UnityEngine;

namespace yaga.code.game.ui
{
	public class SpeechBubbleAnimationsBehaviour : StateMachineBehaviour
	{
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			SpeechBubbleAnimations speechBubble = animator.GetComponent<SpeechBubbleAnimations>();
			if (speechBubble == null)
			{
				return;
			}

			if (stateInfo.IsName("Show"))
			{
				speechBubble.ShowBubble();
			}

			if (stateInfo.IsName("Hide"))
			{
				speechBubble.HideBubble();
			}
		}
	}
}

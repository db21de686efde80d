/*
 * Fades a Spine UI skeleton in and out when other code asks for it. The static Show and Hide calls
 * only raise flags, and the next Update acts on them. Show tweens the alpha to 1 over 0.5 s. Hide
 * waits one second, then tweens the alpha to 0 over 0.5 s. Every frame, the tweened color is
 * copied onto the skeleton.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class SystemAnimations : MonoBehaviour
{
    public SkeletonGraphic savingAnimation;
	/// <summary>
	/// These flags are static, so one call reaches every instance, and each instance clears a flag
	/// once it has handled it.
	/// </summary>
	private static bool triggerShowSavingAnimation;
	private static bool triggerHideSavingAnimation;
	Color savingColor = Color.white;

    bool isTrailingForHide;
    float countDownToHide;


    public static void ShowSavingAnimation()
    {
        triggerShowSavingAnimation = true;
    }
    public static void HideSavingAnimation()
	{
	    triggerHideSavingAnimation = true;
	}

    void Awake()
		{
			// The skeleton starts fully transparent until the first show request.
			savingColor.a = 0;
		}
		// Update is called once per frame
		void Update()
		{
			if (triggerShowSavingAnimation)
			{
                DOTween.To(() => savingColor.a, x => savingColor.a = x, 1, 0.5f);
				triggerShowSavingAnimation = false;
				// A show request cancels any pending hide countdown, so a quick hide-then-show
				// does not fade the skeleton out.
				isTrailingForHide = false;
			}
            if (triggerHideSavingAnimation)
		    {
                triggerHideSavingAnimation = false;
			    // A one-second grace period before the fade-out starts.
			    countDownToHide = 1f;
			    isTrailingForHide = true;
		    }
		    if (isTrailingForHide)
		    {
			    countDownToHide -= Time.deltaTime;
			    if (countDownToHide < 0)
			    {
                    DOTween.To(() => savingColor.a, x => savingColor.a = x, 0, 0.5f);
				    isTrailingForHide = false;
			    }
		    }


			savingAnimation.color = savingColor;
		}
}

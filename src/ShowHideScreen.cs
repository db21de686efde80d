/*
 * Screen that shows and hides by toggling its own GameObject. When a canvas group is assigned,
 * showing also plays a vertical bounce-in scale over half a second. IsMenu is true, so the screen
 * stack hides it while another screen is added on top.
 */
using DG.Tweening;
using YagaScreenManagement;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShowHideScreen : MonoBehaviour, IScreen
{
    public CanvasGroup fadeInGroup;
    
    public bool IsMenu
    {
        get { return true; }
    }

    public YieldInstruction Remove()
    {
        gameObject.SetActive(false);
        // Returns null, so anything yielding on it waits only one frame rather than for an
        // animation.
        return null;
    }

    public YieldInstruction Add()
    {
        gameObject.SetActive(true);

        if (fadeInGroup)
        {
            fadeInGroup.DOKill();
            // Flattening Y to 0 makes the tween start from an invisible height on every show.
            fadeInGroup.transform.localScale  = new Vector3(1,0,1);
            fadeInGroup.transform.DOScaleY(1, 0.5f).SetEase(Ease.OutBounce).easeOvershootOrAmplitude = 0.1f;
        }

        return null;
    }

    /// <summary>
    /// The load mode is ignored; showing always behaves the same.
    /// </summary>
    public YieldInstruction Add(LoadSceneMode sceneMode)
    {
        return Add();
    }
}

/*
 * Turns a UI button into a navigation element. Selection grows a selection indicator with an
 * elastic tween, and deselection shrinks it back. Trigger presses the button by sending a submit
 * event.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UINavigationElementButton : UINavigationElement
{
public GameObject selection_indicator;
private Tween siTween;

private Button button;

    /// <summary>
    /// The indicator starts at zero scale, so it is hidden until the first selection.
    /// </summary>
    private void Start() {
	    button = GetComponent<Button>();
        if (selection_indicator) selection_indicator.transform.localScale = Vector3.zero;
    }
 
    public override void Selected()
    {
        base.Selected();
        if(selection_indicator)
        {
            // Kills any running tween first, so a grow and a shrink never run on the indicator at
            // the same time.
            if (siTween != null) siTween.Kill();
            siTween = selection_indicator.transform.DOScale(1f, 0.5f).SetEase(Ease.OutElastic);
            // Lowers the elastic overshoot so the bounce stays small.
            siTween.easeOvershootOrAmplitude = 0.2f;
        }
    }

    public override void Deselected()
    {
        base.Deselected();
        if (selection_indicator)
        {
            if (siTween != null) siTween.Kill();
            siTween = selection_indicator.transform.DOScale(0f, 0.2f);
        }
    }

	public override void Trigger()
	{
		// Sends a submit event to this GameObject, so the button's submit handlers run the same
		// way as a keyboard submit.
		var data = new PointerEventData(EventSystem.current);
		ExecuteEvents.Execute<ISubmitHandler>(gameObject, data, ExecuteEvents.submitHandler);
	}

    public override void SetInteractable(bool value)
    {
        base.SetInteractable(value);
        // This relies on Start having already cached the Button.
        button.interactable = value;
    }
}

/*
 * Navigation card that, when selected, runs the base selection and then fires its Button's
 * onClick, but does nothing while the button is not interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class YagaTitleSelectionCard : UINavigationElement
{
    private Button button;

    private void Start()
    {
        button = gameObject.GetComponent<Button>();
    }

    public override void Selected()
    {
        if (!button.IsInteractable())
        {
            return;
        }
        base.Selected();
        gameObject.GetComponent<Button>().onClick.Invoke();
    }
}

/*
 * Passes previous and next option navigation to the OptionSelectionWidget on the same GameObject,
 * which is cached in Start.
 */
using yaga.code.game.ui.utils;
using UnityEngine;

public class UINavigationElementMultipleOptions : UINavigationElement
{
    private OptionSelectionWidget optionSelectionWidget;

    private void Start()
    {
        optionSelectionWidget = GetComponent<OptionSelectionWidget>();
    }

    public override void Selected()
    {
        base.Selected();
    }

    public override void Deselected()
    {
        base.Deselected();
    }

    public override void PreviousOption()
    {
        // This needs Start to have found the widget first.
        optionSelectionWidget.PreviousOption();
    }

    public override void NextOption()
    {
        optionSelectionWidget.NextOption();
    }
}

/*
 * Generic left/right option picker that cycles an index over a list of strings and mirrors the
 * selected string into a text field. Each arrow press updates the index and text first, then calls
 * the overridable HandleSelection hook, so subclasses read the new selection.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SelectionWithArrowsWidget : MonoBehaviour
{
    public List<string> OptionsStrings;
    public TextMeshProUGUI CurrentSelectionText;
    protected int CurrentIndex;
    
    void Start()
    {
        // Requires at least one option; an empty list throws here.
        CurrentSelectionText.text = OptionsStrings[0];
        CurrentIndex = 0;
    }

    public void LeftArrowPressed()
    {
        CurrentIndex--;
        UpdateTextBasedOnIndex();

        HandleSelection();
    }

    public void RightArrowPressed()
    {
        CurrentIndex++;
        UpdateTextBasedOnIndex();

        HandleSelection();
    }

    /// <summary>
    /// Wraps the index in both directions, so with 3 options, -1 becomes 2 and 3 becomes 0; arrow
    /// presses move only one step, so these two checks cover every case.
    /// </summary>
    void UpdateTextBasedOnIndex()
    {
        if (CurrentIndex < 0)
        {
            CurrentIndex = OptionsStrings.Count - 1;
        }

        if (CurrentIndex == OptionsStrings.Count)
        {
            CurrentIndex = 0;
        }
        
        CurrentSelectionText.text = OptionsStrings[CurrentIndex];
    }

    public virtual void HandleSelection()
    {
        
    }
}

/*
 * Manages a single navigation element that owns five blueprint buttons and moves a highlight among
 * them. PreviousOption and NextOption step the shared CurrentSubcategoryIndex, and mouse hover
 * sets it directly. The highlight is shown by making a button's image fully opaque and hidden by
 * making it fully transparent. Each move selects the Unity button and raises
 * OnUpdateBlueprintDescription with the matching text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UINavigationElementBlueprints : UINavigationElement
{
public bool ElementsAreLoopable;
/// <summary>
/// Parallel to BlueprintsDescriptions: the same CurrentSubcategoryIndex picks both the button and
/// its description.
/// </summary>
public List<Button> BlueprintsButtons;
public List<string> BlueprintsDescriptions;

public delegate void UpdateBlueprintDescription(string description);
public event UpdateBlueprintDescription OnUpdateBlueprintDescription;

/// <summary>
/// Hides the old highlight before changing the index, then shows the highlight at the new index.
/// </summary>
public override void PreviousOption()
{
    HideShowButtonAtIndex(CurrentSubcategoryIndex, true);
    CurrentSubcategoryIndex--;
    ValidateIndex();

    BlueprintsButtons[CurrentSubcategoryIndex].Select();
    HideShowButtonAtIndex(CurrentSubcategoryIndex, false);
    OnUpdateBlueprintDescription(BlueprintsDescriptions[CurrentSubcategoryIndex]);
}

public override void NextOption()
{
    HideShowButtonAtIndex(CurrentSubcategoryIndex, true);
    CurrentSubcategoryIndex++;
    ValidateIndex();
    BlueprintsButtons[CurrentSubcategoryIndex].Select();
    HideShowButtonAtIndex(CurrentSubcategoryIndex, false);
    OnUpdateBlueprintDescription(BlueprintsDescriptions[CurrentSubcategoryIndex]);
}

public override void Selected()
{
    base.Selected();
    ValidateIndex();
    BlueprintsButtons[CurrentSubcategoryIndex].Select();

    HideShowButtonAtIndex(CurrentSubcategoryIndex, false);
    OnUpdateBlueprintDescription(BlueprintsDescriptions[CurrentSubcategoryIndex]);
}

/// <summary>
/// Resetting the index to 0 makes the next Selected start on the first button.
/// </summary>
public override void Deselected()
{
    base.Deselected();

    HideShowButtonAtIndex(CurrentSubcategoryIndex, true);
    CurrentSubcategoryIndex = 0;
}

/// <summary>
/// Only the alpha changes, so the image keeps its red, green and blue.
/// </summary>
private void HideShowButtonAtIndex(int buttonInex, bool shouldHide)
{
    var image = BlueprintsButtons[buttonInex].GetComponent<Image>();
    image.color = new Color(image.color.r, image.color.g, image.color.b, (shouldHide) ? 0 : 1);
}

/// <summary>
/// Keeps the index in 0 to 4. From -1 it goes to 4 when looping and to 0 when not; from 5 it goes
/// to 0 when looping and to 4 when not.
/// </summary>
protected void ValidateIndex()
{
    if(CurrentSubcategoryIndex < 0)
    {
        CurrentSubcategoryIndex = (!ElementsAreLoopable) ? 0 : 4;
    }
    else if (CurrentSubcategoryIndex >= 5)
    {
        CurrentSubcategoryIndex = (!ElementsAreLoopable) ? 4 : 0;
    }
}

/// <summary>
/// The old highlight is hidden before the index is replaced, because the index is lost afterward.
/// The controller is then moved onto this element, and Selected shows the hovered button.
/// </summary>
public void OnMouseOver(int buttonIndex)
{
    HideShowButtonAtIndex(CurrentSubcategoryIndex, true);
    CurrentSubcategoryIndex = buttonIndex;

    if (NavController)
    {
        NavController.UpadeUIForMouseOverSelection();
        NavController.UpdateCurrentIndexWithElement(this);
    }

    Selected();
}

public void OnMouseExit()
{
    HideShowButtonAtIndex(CurrentSubcategoryIndex, true);
}
}

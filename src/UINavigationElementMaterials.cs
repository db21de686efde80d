/*
 * Manages a single navigation element that owns six material buttons. It moves a highlight among
 * them with PreviousOption and NextOption, or with the mouse. The highlight is the button image's
 * alpha, 1 when shown and 0 when hidden. Each move selects the Unity button and raises
 * OnUpdateMaterialsDescription with the description at the current index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UINavigationElementMaterials : UINavigationElement
{
public bool ElementsAreLoopable;
/// <summary>
/// Indexed in step with MaterialsButtons by CurrentSubcategoryIndex.
/// </summary>
public List<string> MaterialsDescriptions;
public List<Button> MaterialsButtons;
public List<GameObject> MaterialsQuantity;

public delegate void UpdateMaterialDescription(string description);
public event UpdateMaterialDescription OnUpdateMaterialsDescription;

/// <summary>
/// The current button is hidden before the index moves. After ValidateIndex keeps the index in
/// range, the new button is selected and shown.
/// </summary>
public override void PreviousOption()
{
    HideShowButtonAtIndex(CurrentSubcategoryIndex, true);
    CurrentSubcategoryIndex--;
    ValidateIndex();

    MaterialsButtons[CurrentSubcategoryIndex].Select();
    HideShowButtonAtIndex(CurrentSubcategoryIndex, false);
    OnUpdateMaterialsDescription(MaterialsDescriptions[CurrentSubcategoryIndex]);
}

public override void NextOption()
{
    HideShowButtonAtIndex(CurrentSubcategoryIndex, true);
    CurrentSubcategoryIndex++;
    ValidateIndex();
    MaterialsButtons[CurrentSubcategoryIndex].Select();
    HideShowButtonAtIndex(CurrentSubcategoryIndex, false);
    OnUpdateMaterialsDescription(MaterialsDescriptions[CurrentSubcategoryIndex]);
}

public override void Selected()
{
    base.Selected();
    ValidateIndex();
    MaterialsButtons[CurrentSubcategoryIndex].Select();
    
    HideShowButtonAtIndex(CurrentSubcategoryIndex, false);
    OnUpdateMaterialsDescription(MaterialsDescriptions[CurrentSubcategoryIndex]);
}

/// <summary>
/// Index 0 is where the next selection starts.
/// </summary>
public override void Deselected()
{
    base.Deselected();
    
    HideShowButtonAtIndex(CurrentSubcategoryIndex, true);
    CurrentSubcategoryIndex = 0;
}

private void HideShowButtonAtIndex(int buttonInex, bool shouldHide)
{
    var image = MaterialsButtons[buttonInex].GetComponent<Image>();
    image.color = new Color(image.color.r, image.color.g, image.color.b, (shouldHide) ? 0 : 1);
}

/// <summary>
/// Keeps the index in 0 to 5. From -1 it becomes 5 when looping and 0 when not; from 6 it becomes 0
/// when looping and 5 when not.
/// </summary>
protected void ValidateIndex()
{
    if(CurrentSubcategoryIndex < 0)
    {
        CurrentSubcategoryIndex = (!ElementsAreLoopable) ? 0 : 5;
    }
    else if (CurrentSubcategoryIndex > 5)
    {
        CurrentSubcategoryIndex = (!ElementsAreLoopable) ? 5 : 0;
    }
}

/// <summary>
/// Clears the highlight at the old index before taking the hovered index, then syncs the controller
/// and reselects.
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

/// <summary>
/// Hides only the highlight; the index stays where the mouse left it.
/// </summary>
public void OnMouseExit()
{
    HideShowButtonAtIndex(CurrentSubcategoryIndex, true);
}
}

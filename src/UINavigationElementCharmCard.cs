/*
 * Shows one perk choice as a card with a thumbnail, a name and a description. Selecting the card
 * turns on a highlight blur. Trigger asks SelectionManager whether a choice can still be made, and
 * if so marks the card chosen and reports its SudiceDialogueChoice. Once ChoiceMade is set, the
 * selection, deselection and mouse handlers all return early, so the highlight stays as it is.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using yaga.code.engine.UI.menus;
using yaga.code.game.scriptableobjects;

public class UINavigationElementCharmCard : UINavigationElement
{
public GameObject HighlightBlur;

/// <summary>
/// Hidden in the inspector and set only by Trigger. Once true, this card no longer reacts to
/// navigation or the mouse.
/// </summary>
[HideInInspector]
public bool ChoiceMade = false;

public CharmSelectionManager SelectionManager;

public Image CharmThumbnail;
public TextMeshProUGUI CharmDescription;

private SudiceDialogueChoice choiceData;


    /// <summary>
    /// Expects choiceData.Data to be a PerkChoiceData. The charm's name goes into CharmDescription
    /// and its description into DisplayedSecondaryText.
    /// </summary>
    public void SetChoiceData(SudiceDialogueChoice choiceData)
    {
        this.choiceData = choiceData;
        
        PerkChoiceData perkChoiceData = choiceData.Data as PerkChoiceData;
        PersonalCharmDefinition charm = perkChoiceData.Choice;

        this.CharmThumbnail.sprite = charm.CardThumbnail;
        this.CharmDescription.text = charm.GetDisplayName();
        DisplayedSecondaryText.text = charm.GetDescription();
    }

    public override void Selected()
    {
        if(ChoiceMade)
        {
            return;
        }

        base.Selected();

        HighlightBlur.SetActive(true);
    }

    public override void Deselected()
    {
        if(ChoiceMade)
        {
            return;
        }

        base.Deselected();

        HighlightBlur.SetActive(false);
    }

    public void OnMouseExit()
    {
        if(ChoiceMade)
        {
            return;
        }

        // Leaving the card resets the controller's navigation data.
        if (NavController) NavController.ResetNavigationData();
    }

    public void OnMouseOver()
    {
        if(ChoiceMade)
        {
            return;
        }

        if(NavController)
        {
            NavController.UpadeUIForMouseOverSelection();
            NavController.UpdateCurrentIndexWithElement(this);
        }

        Selected();
    }

    /// <summary>
    /// ChoiceMade is set before ChoiceSelected is called, so the card is already frozen when the
    /// manager reacts.
    /// </summary>
    public override void Trigger()
    {
        if(SelectionManager.CanMakeChoice())
        {
            base.Trigger();
            ChoiceMade = true;
            SelectionManager.ChoiceSelected(choiceData);
        }
    }
}

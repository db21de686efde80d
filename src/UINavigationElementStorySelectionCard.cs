/*
 * A new-game story card: Setup fills the thumbnail, title and description, clears ChoiceMade, and
 * makes the card interactable only when the story is available. While ChoiceMade is set,
 * selecting, deselecting and triggering all do nothing. Triggering an available card runs the base
 * trigger and then passes its stored data to the save slots menu's StorySelected.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using yaga.code.engine.ui.menus;

/// <summary>
/// One story offered for a new game; triggering it starts that story. Once a choice is made the
/// card ignores further input.
/// </summary>
public class UINavigationElementStorySelectionCard : UINavigationElement
{
    public Image StoryThumbnail;
    public TextMeshProUGUI StoryTitle;
    public TextMeshProUGUI StoryDescription;

    [HideInInspector]
    public SaveSlotsMenuManager SaveSlotsMenuManager;

    [HideInInspector]
    public bool ChoiceMade = false;

    private StoryCardData storyData;

    public void Setup(StoryCardData data)
    {
        storyData = data;
        ChoiceMade = false;

        StoryThumbnail.sprite = data.StoryThumbnail;
        StoryTitle.text = data.StoryTitle;
        StoryDescription.text = data.StoryDescription;
        // This is set on every Setup, so a reused card that now holds an unavailable story stops
        // being interactable.
        SetInteractable(data.StoryIsAvailable);
    }

    public override void Selected()
    {
        if (ChoiceMade)
        {
            return;
        }

        base.Selected();
    }

    public override void Deselected()
    {
        if (ChoiceMade)
        {
            return;
        }

        base.Deselected();
    }

    public override void Trigger()
    {
        // Selected and Deselected here do not check isInteractable; only Trigger does, so an
        // unavailable card can take focus but never starts its story.
        if (ChoiceMade || !isInteractable)
        {
            return;
        }

        base.Trigger();
        SaveSlotsMenuManager.StorySelected(storyData);
    }
}

using UnityEngine;
using UnityEngine.UI;
using TMPro;
using yaga.code.engine.ui.menus;

/// <summary>
/// One save slot in the save slots menu: a used slot shows its story, personality and times, an
/// unused one the new game thumbnail. Selecting it tells the menu which slot is chosen, and
/// triggering it plays that slot. Once a choice is made the card ignores further input.
/// </summary>
public class UINavigationElementSaveSlotCard : UINavigationElement
{
    public Image StoryThumbnail;
    public Image AvatarThumbnail;
    public TextMeshProUGUI SaveGameSlotText;
    public TextMeshProUGUI StoryText;
    public TextMeshProUGUI LastPlayedText;
    public TextMeshProUGUI TimePlayedText;

    [HideInInspector]
    public SaveSlotsMenuManager SaveSlotsMenuManager;

    [HideInInspector]
    public bool ChoiceMade = false;

    public SaveSlotCardData SaveSlotData { get; private set; }

    public void Setup(SaveSlotCardData data)
    {
        SaveSlotData = data;
        ChoiceMade = false;

        StoryThumbnail.sprite = data.UsedSaveSlot ? data.StoryThumbnail : SaveSlotsMenuManager.NewSaveThumbnail;
        AvatarThumbnail.sprite = data.AvatarThumbnail;
        SaveGameSlotText.text = data.SaveGameSlotText;
        StoryText.text = data.StoryText;
        LastPlayedText.text = data.LastPlayedText;
        TimePlayedText.text = data.TimePlayedText;
    }

    public override void Selected()
    {
        if (ChoiceMade)
        {
            return;
        }

        base.Selected();
        SaveSlotsMenuManager.SaveSlotSelected(this);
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
        if (ChoiceMade)
        {
            return;
        }

        base.Trigger();
        SaveSlotsMenuManager.SaveSlotTriggered(SaveSlotData);
    }
}

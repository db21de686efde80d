using UnityEngine;

/// <summary>
/// What a save slot card shows. An unused slot has only its index, slot text and thumbnails.
/// </summary>
public class SaveSlotCardData
{
    public int Index;
    public bool UsedSaveSlot;
    public bool IsActiveGame;
    public Sprite StoryThumbnail;
    public Sprite AvatarThumbnail;
    public string SaveGameSlotText;
    public string StoryText;
    public string LastPlayedText;
    public string TimePlayedText;
}

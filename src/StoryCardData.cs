using UnityEngine;

/// <summary>
/// What a story selection card shows, and the story it starts.
/// </summary>
public class StoryCardData
{
    public bool StoryIsAvailable;
    public string StoryId;
    public Sprite StoryThumbnail;
    public string StoryTitle;
    public string StoryDescription;
}

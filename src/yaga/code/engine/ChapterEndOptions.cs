namespace yaga.code.engine
{
    /// <summary>
    /// Where the story goes when a chapter ends.
    /// </summary>
    public enum ChapterEndOptions
    {
        ShowChapterSelection,
        GoToCrossroads,
        AutoAdvance,
        GoToVillage
    }
}

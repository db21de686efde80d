namespace yaga.code.engine
{
    /// <summary>
    /// Which overlay is shown over the screen: the game's or the story's.
    /// </summary>
    public enum SudiceOverlayState
    {
        SudiceOverlayStateGame,
        SudiceOverlayStateStory
    }
}

namespace yaga.code.game
{
    /// <summary>
    /// The screen that opened the weapon details view; the details view hands closing back to it.
    /// </summary>
    public interface DetailsScreenDelegate
    {
        void HideDetailsScreen();
    }
}

namespace yaga.code.game.enums
{
    /// <summary>
    /// Stages of the player's bad luck; Strike is the one where the bad luck falls on the player.
    /// </summary>
    public enum BadLuckLevel
    {
        Strike
    }
}

namespace yaga.code.game.enums
{
    /// <summary>
    /// Bad luck stages; a stage's value is how many times its hint is shown.
    /// </summary>
    public enum BadLuckLevel
    {
        Strike = 7
    }
}

namespace yaga.code.game.Systems
{
    /// <summary>
    /// Where stamina regeneration stands: stopped (full or disabled), waiting out the delay after
    /// a use, or refilling.
    /// </summary>
    public enum RegenerationState
    {
        RegenerationStateStop,
        RegenerationStateWait,
        RegenerationStateInProgress
    }
}

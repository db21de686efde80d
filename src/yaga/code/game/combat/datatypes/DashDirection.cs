namespace yaga.code.game.combat.datatypes
{
    /// <summary>
    /// Whether a dash goes toward the target or away from it.
    /// </summary>
    public enum DashDirection
    {
        DashDirectionForward,
        DashDirectionBackward
    }
}

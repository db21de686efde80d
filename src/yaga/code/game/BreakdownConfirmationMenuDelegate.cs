namespace yaga.code.game
{
    /// <summary>
    /// The screen that asked to break a weapon down; the confirmation passes the player's answer to
    /// it.
    /// </summary>
    public interface BreakdownConfirmationMenuDelegate
    {
        void ConfirmBreakdown();
        void CancelBreakdown();
    }
}

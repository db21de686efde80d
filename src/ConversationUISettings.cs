/// <summary>
/// Structure of the dialogue window
/// </summary>
[System.Serializable]
public struct ConversationUISettings
{
    /// <summary>
    /// The two static factories below fill every field; a default-constructed value has all flags
    /// false.
    /// </summary>
    public bool CanSkipConversation;
    public bool CanLeaveConversation;
    public bool CanCancelConversation;
    public bool CoinsAndBodyPartsUI;
    public bool IsSudiceDialogue;
    /// <summary>
    /// Fills the normal dialogue flags from the arguments; CoinsAndBodyPartsUI comes from
    /// showCoins, and IsSudiceDialogue is always false here.
    /// </summary>
    public static ConversationUISettings GetSettings(bool canSkip, bool canLeave, bool canCancel, bool showCoins, bool showBodyParts)
    {
        return new ConversationUISettings
        {
            CanSkipConversation = canSkip,
            CanLeaveConversation = canLeave,
            CanCancelConversation = canCancel,
            CoinsAndBodyPartsUI = showCoins,
            IsSudiceDialogue = false
        };
    }

    /// <summary>
    /// canCancel sets both CanLeaveConversation and CanCancelConversation. The coin and body-part
    /// UI is always hidden and IsSudiceDialogue is always true.
    /// </summary>
    public static ConversationUISettings GetSudiceSettings(bool canSkip, bool canCancel)
    {
        return new ConversationUISettings
        {
            CanSkipConversation = canSkip,
            CanLeaveConversation = canCancel,
            CanCancelConversation = canCancel,
            CoinsAndBodyPartsUI = false,
            IsSudiceDialogue = true
        };
    }

}

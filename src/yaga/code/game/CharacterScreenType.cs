namespace yaga.code.game
{
    /// <summary>
    /// The tabs of the character screen, in the order the tab prompts step through them.
    /// </summary>
    public enum CharacterScreenType
    {
        CharacterScreenTypeInventory,
        CharacterScreenTypeQuests,
        CharacterScreenTypeProfile
    }
}

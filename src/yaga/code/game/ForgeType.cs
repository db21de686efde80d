namespace yaga.code.game
{
    /// <summary>
    /// The anvil a weapon is forged at. The golden and ancient forges add enhancement slots, fixed
    /// special enhancements and a blessing to every craft.
    /// </summary>
    public enum ForgeType
    {
        ForgeTypeSimple,
        ForgeTypeGolden,
        ForgeTypeAncient
    }
}

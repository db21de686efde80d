namespace yaga.code.game.enums
{
	/// <summary>
	/// The kind of damage a hit deals, carried by the hit results. No kind is named yet.
	/// </summary>
	public enum DamageType
	{
	}
}

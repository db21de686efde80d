namespace yaga.code.game.nodecanvas
{
	/// <summary>
	/// Whether an attack's follow-up animation is the hit one, the miss one, or none.
	/// </summary>
	public enum HitMissState
	{
		NoState, Hit, Miss
	}
}

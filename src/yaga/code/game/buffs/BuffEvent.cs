using yaga.code.utils;


namespace yaga.code.game.buffs
{
	/// <summary>
	/// Moments in gameplay at which a buff is given a chance to react.
	/// </summary>
	public enum BuffEvent
	{
		Update = 0,
		Moved,
		WasHit,
		HasHitOther,
		WasKilled,
		HasKilledOther,
		HasTouchedOther,
		EntitySpawned,
		HasKilledEnemy
	}
}

using yaga.code.utils;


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
		HasKilledEnemy,
		// Names that effects use for the per-frame update: Buff and BuffHolder send only Update.
		Applied = Update,
		CombatTick = Update,
		OnUpdate = Update,
		OnFirstFrame = Update,
		Ticked = Update
	}

/*
 * Each tick compares the target's BadLuckRatio with TargetBadLuckRatio. It adds a stat modifier
 * keyed by RuntimeUniqueId when the ratio reaches the threshold and removes it when the ratio
 * drops below. The bonusAdded flag keeps adds and removes paired, so each happens once per
 * crossing.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
	[AddComponentMenu ("Yaga/Buffs/Buff - Modify Stat When Unlucky")]
	class StatModifiedWhenUnlucky : BuffEffect
	{
		public float TargetBadLuckRatio = 0.5f;
		public float Multiplier = 1f;
		public Stat AppliesTo;
		public float Bonus;

		CharacterStats stats;
		bool bonusAdded = false;

		override public void OnBuffEvent (BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
		{
			switch (eventId) {
				
			case BuffEvent.Ticked:
				// CharacterStats is fetched on the first tick and cached for later ticks and for
				// OnRemoved.
				if (stats == null) {
					stats = buffTarget.GetComponent<CharacterStats> ();
				}
				// With threshold 0.5, a ratio of exactly 0.5 adds the modifier, and a later 0.49
				// removes it.
				if (stats.BadLuckRatio >= TargetBadLuckRatio && !bonusAdded) {
					bonusAdded = true;
					stats.AddStatMod (RuntimeUniqueId, AppliesTo, Multiplier, Bonus);
				}
				if (stats.BadLuckRatio < TargetBadLuckRatio && bonusAdded) {
					bonusAdded = false;
					stats.RemoveStatMod (RuntimeUniqueId);
				}
				break;
			}

			base.OnBuffEvent (eventId, buffTarget, other);
		}

		public override void OnRemoved (Entity buffTarget)
		{
			// The modifier goes with the buff, whatever the bad luck is then.
			if (bonusAdded) {
				bonusAdded = false;
				stats.RemoveStatMod (RuntimeUniqueId);
			}
			base.OnRemoved (buffTarget);
		}
	}
}

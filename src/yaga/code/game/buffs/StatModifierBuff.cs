/*
 * On apply, adds a stat modifier keyed by RuntimeUniqueId to the target's CharacterStats, and on
 * removal removes that key. MaxWillpower is refused with an error log. With ApplyHeal set, the
 * target is also healed up to its recomputed MaxWillpower.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;

namespace yaga.code.game.buffs
{
	[AddComponentMenu ("Yaga/Buffs/Buff - Modify Stat")]
	class StatModifierBuff : BuffEffect
	{
		public float Multiplier = 1f;
		public Stat AppliesTo;
		public float Bonus;
		public bool ApplyHeal;

		public override void OnApply (Entity buffTarget, float buffDuration)
		{
			base.OnApply (buffTarget, buffDuration);
            if (AppliesTo == Stat.MaxWillpower) {
                YagaDebug.LogError ("Use HealthUp Buff when updating the Health!");
                return;
            }
            CharacterStats stats = buffTarget.GetComponent<CharacterStats> ();
			stats.AddStatMod (RuntimeUniqueId, AppliesTo, Multiplier, Bonus);

			if (ApplyHeal) {
				// Both stats are recomputed before the heal is measured, so the new modifier
				// counts toward the maximum.
				stats.ComputeStat (AppliesTo);
				stats.ComputeStat (Stat.MaxWillpower);
				float max = stats[Stat.MaxWillpower];
				// With a max of 120 and current 100, this heals 20. A current value at or above
				// the max heals nothing.
				float healAmount = max - stats.CurrentWillpower;
				if (healAmount > 0) {
					// heal only if we have a new max health greater than what we already have
					stats.HealUp (healAmount, false);
				}
			}
		}

		public override void OnRemoved (Entity buffTarget)
		{
			CharacterStats stats = buffTarget.GetComponent<CharacterStats> ();
			stats.RemoveStatMod (RuntimeUniqueId);
			base.OnRemoved (buffTarget);
		}
	}
}

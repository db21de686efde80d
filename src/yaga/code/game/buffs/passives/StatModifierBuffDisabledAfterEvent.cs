/*
 * Adds a stat modifier keyed by RuntimeUniqueId when applied and removes it when removed. All
 * other behaviour is inherited from DisableBuffAfterEvent.
 */
using UnityEngine;

using yaga.code.engine;
using yaga.code.game.behaviours;

using yaga.code.game.utils;
using yaga.code.game.enums;

namespace yaga.code.game.buffs.passives
{
	[AddComponentMenu ("Yaga/Buffs/Buff - Stat Modifier disabled after Event")]
	class StatModifierBuffDisabledAfterEvent : DisableBuffAfterEvent
	{
		public float Multiplier = 1f;
		public Stat AppliesTo;
		public float Bonus;

		public override void OnApply (Entity buffTarget, float buffDuration)
		{
			// The base runs first on apply and last on removal, so the modifier's lifetime sits
			// inside the base effect's.
			base.OnApply (buffTarget, buffDuration);

			CharacterStats stats = buffTarget.GetComponent<CharacterStats> ();
			stats.AddStatMod (RuntimeUniqueId, AppliesTo, Multiplier, Bonus);
		}

		public override void OnRemoved (Entity buffTarget)
		{
			CharacterStats stats = buffTarget.GetComponent<CharacterStats> ();
			stats.RemoveStatMod (RuntimeUniqueId);
			base.OnRemoved (buffTarget);
		}
	}
}

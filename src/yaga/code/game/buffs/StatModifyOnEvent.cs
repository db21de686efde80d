/*
 * When the configured BuffEvent arrives, adds a stat modifier keyed by RuntimeUniqueId for
 * Duration seconds of the target's game time. Ticked events count that time down and remove the
 * modifier when it runs out. A repeated trigger restarts the countdown at Duration, and removing
 * the buff removes the modifier too.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.scriptableobjects;
using yaga.code.game.scriptableobjects.crafting.upgrades;
using yaga.code.game.behaviours;

using yaga.code.game.utils;
using yaga.code.game.enums;

namespace yaga.code.game.buffs
{
	[AddComponentMenu ("Yaga/Buffs/Buff - Modify Stat on event")]
	class StatModifyOnEvent : BuffEffect
	{
		public float Multiplier = 1f;
		public Stat AppliesTo;
		public float Bonus;
		public float Duration;
		public BuffEvent BuffEvent;
		float timelapse;
		private bool isDuringEffect;

		public override void OnBuffEvent (BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
		{
			if (eventId == this.BuffEvent) {
				timelapse = Duration;
				isDuringEffect = true;
				CharacterStats stats = buffTarget.GetComponent<CharacterStats> ();
				if (stats) {
					stats.AddStatMod (RuntimeUniqueId, AppliesTo, Multiplier, Bonus);
				}
			}

			switch (eventId) {

			case BuffEvent.Ticked:
				if (isDuringEffect) {
					// With Duration 3 and 1-second ticks, timelapse reaches 0 on the third tick
					// and the modifier is removed.
					timelapse -= YagaTime.GetElapsedGameTime(buffTarget);
					if (timelapse <= 0) {
						isDuringEffect = false;
						CharacterStats stats = buffTarget.GetComponent<CharacterStats> ();
						stats.RemoveStatMod (RuntimeUniqueId);
					}
				}
				break;
			}
			base.OnBuffEvent (eventId, buffTarget, other);
		}
		public override void OnApply (Entity buffTarget, float buffDuration)
		{
			base.OnApply (buffTarget, buffDuration);
		}

		public override void OnRemoved (Entity buffTarget)
		{
			CharacterStats stats = buffTarget.GetComponent<CharacterStats> ();
			stats.RemoveStatMod (RuntimeUniqueId);
			base.OnRemoved (buffTarget);
		}
	}
}

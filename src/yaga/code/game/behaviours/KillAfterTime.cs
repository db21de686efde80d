/*
 * Kills its entity with 10000 pure damage once Duration seconds of its game time have passed. The
 * dead check stops any further damage after death.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    internal class KillAfterTime : YagaBehaviour
    {
		public float Duration;

		private float elapsed;

		public override void OnUpdate()
		{
			base.OnUpdate();

			// Check has died already?
			if (Entity.IsDead) return;

			elapsed += YagaTime.GetElapsedGameTime(entity);
			if (elapsed >= Duration)
			{
				CombatRules.DealPureDamage(entity, 10000, Vector2.zero, Vector2.zero);
			}
		}
	}
}

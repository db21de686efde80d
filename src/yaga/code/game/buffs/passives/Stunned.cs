/*
 * Turns the buff's lifetime into a stun. Applying it posts a STUN event carrying the buff's
 * duration to the target, and removing it posts UNSTUN.
 */
using UnityEngine;
using yaga.code.game.utils;
using yaga.code.engine.systems;
using yaga.code.engine;
using yaga.code.game.scriptableobjects;

namespace yaga.code.game.buffs.passives
{
	[AddComponentMenu ("Yaga/Buffs/Buff - Stunned")]
	class Stunned : BuffEffect
	{
		public override void OnApply (Entity buffTarget, float buffDuration)
		{
			base.OnApply (buffTarget, buffDuration);
			buffTarget.PostSelfEvent ((uint)EventIDs.STUN, new StunnedEventArgs {
				Duration = buffDuration
			});
		}

		public override void OnRemoved (Entity buffTarget)
		{
			base.OnRemoved (buffTarget);
			// UNSTUN carries no arguments and is posted after the base removal has run.
			buffTarget.PostSelfEvent ((uint)EventIDs.UNSTUN);
		}
	}
}

/*
 * When the buff target touches another entity, rolls against StunProbability. On success it posts
 * a STUN event carrying StunDuration to the touched entity, unless that entity is already stunned.
 */
using UnityEngine;

using yaga.code.game.behaviours;
using yaga.code.engine;

namespace yaga.code.game.buffs
{
	[AddComponentMenu ("Yaga/Buffs/Buff - Stun On Touch")]
	class StunOnTouch : BuffEffect
	{
		[Range (0f, 1f)] public float StunProbability = 0.05f;
		public float StunDuration = 3;

		override public void OnBuffEvent (BuffEvent eventId, Entity buffTarget, Entity other = null, HitResultsEventArgs hitResults = null)
		{
			switch (eventId) {
			
			case BuffEvent.HasTouchedOther:
				var er = UnityEngine.Random.Range (0f, 1f);
				if (er <= StunProbability) {
					var otherCharState = other.GetComponent<CharacterState> ();
					if (otherCharState.HasActiveState (LifecycleState.Stunned)) {
						// This early return also bypasses the base OnBuffEvent call.
						return;
					}
					other.PostSelfEvent ((uint)EventIDs.STUN, new StunnedEventArgs {
						Duration = StunDuration
					});
				}			
				break;
			}

			base.OnBuffEvent (eventId, buffTarget, other);
		}

	}
}

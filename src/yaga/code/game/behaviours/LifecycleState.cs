/*
 * Entity states stored as bit flags, each a distinct power of two up to 1048576, so any set of
 * them can be combined.
 */
using System;

namespace yaga.code.game.behaviours
{
	[Flags]
	public enum LifecycleState
	{
		/// <summary>
		/// No member is zero, so Running | Attacking gives 10 and an empty value holds no state.
		/// </summary>
		Idle = 1,
		Running = 2,
		Dead = 4,
		Attacking = 8,
		Stunned = 16,
		PushedBack = 32,
		Tired = 64,
		Charged = 128,
		Dying = 256,
		Flying = 512,
		Invisible = 1024,
		Afraid = 2048,
		Parryable = 4096,
		Underground = 8192,
		KnockedOut = 16384,
		Dodging = 32768,
		Staggered = 65536,
		FocusedPushback = 131072,
		Deflecting = 262144,
		Disarmed = 524288,
		ShieldDashing = 1048576,
	}
}

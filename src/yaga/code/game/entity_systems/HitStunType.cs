/*
 * Whether hit stun is counted in time or in frames, Time being zero.
 */
namespace yaga.code.game.entity_systems
{
	internal enum HitStunType
	{
		Time = 0,
		Frames
	}
}

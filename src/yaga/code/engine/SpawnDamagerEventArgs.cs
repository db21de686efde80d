/*
 * Event payload carrying the 2D attack direction for the damager.
 */
using UnityEngine;

namespace yaga.code.engine
{
	public class SpawnDamagerEventArgs : YagaEventArgs
	{
		public Vector2 AttackDirection;
	}
}

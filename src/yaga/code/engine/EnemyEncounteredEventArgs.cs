/*
 * Event payload carrying the encountered enemy's GameObject.
 */
using UnityEngine;

namespace yaga.code.engine
{
	public class EnemyEncounteredEventArgs : YagaEventArgs
	{
		public GameObject Enemy;
	}
}

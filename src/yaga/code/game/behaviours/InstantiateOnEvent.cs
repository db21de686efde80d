/*
 * Spawns Prefab at the entity's position with no rotation each time the entity receives a
 * self-event whose id equals YagaEvent.
 */
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.behaviours
{
	public class InstantiateOnEvent : YagaBehaviour
	{
		public GameObject Prefab;
		public uint YagaEvent;

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);
			if(eventId == YagaEvent)
			{
				GameObject.Instantiate(Prefab, transform.position, Quaternion.identity);
			}
		}
	}
}

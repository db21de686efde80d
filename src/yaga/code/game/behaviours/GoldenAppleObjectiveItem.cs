/*
 * Objective item that activates RoomExit when interacted with, before the base ObjectiveItem
 * handling runs.
 */
using yaga.code.engine;
using UnityEngine;

namespace yaga.code.game.behaviours
{
    class GoldenAppleObjectiveItem : ObjectiveItem
    {

		public GameObject RoomExit;
		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			if (eventId == Game.Events.InteractionReceived)
			{
				RoomExit.SetActive(true);
			}
			base.OnSelfEvent(eventId, eventArgs);
		}
	}
}

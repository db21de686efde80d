/*
 * Spawns items around the agent over time. Each update subtracts the entity's elapsed game time
 * from a countdown. When the countdown drops below zero, the task posts a persistent ItemSpawned
 * event for a randomly chosen id, then either ends or resets the countdown to timeBetweenDrops.
 * OnExecute zeroes both the counter and the countdown, so the first drop comes on the first update
 * in which game time has elapsed.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas
{
	using engine;
	[Name("Drop Item")]
	[Category("Yaga/Gameplay")]
	public class DropItem : ActionTask
	{
		public string[] item_ids;
		public int count = 1;
		public float timeBetweenDrops = 0.0f;
 		

		private int droppedCount = 0;
		private float timeToNextDrop = 0.0f;

		private string SelectRandomlyFrom(string[] list)
		{
			if (list.Length == 0)
			{
				return null;
			}
			// The int overload of Random.Range excludes its upper bound, so with three ids the
			// index is 0, 1 or 2.
			int index = Random.Range(0, list.Length);
			return list[index];
		}

		protected override void OnUpdate()
		{
			timeToNextDrop -= YagaTime.GetElapsedGameTime(agent.GetComponent<Entity>());

			if (timeToNextDrop < 0.0f)
			{
				// The x offset is random in [-0.5, 0.5] before normalizing, so items fly mostly
				// downward with a sideways spread.
				Vector2 dropDirection = (new Vector2(Random.Range(-0.5f, 0.5f), -1.0f).normalized);
				Vector2 randomPosition = Random.insideUnitCircle;
				Globals.Instance.Events.PostPersistentEvent(YagaEvents.ItemSpawned,
					new ItemSpawnedEventArgs
					{
						Position = (Vector2)agent.transform.position + randomPosition,
						Direction = dropDirection,
						ItemId = SelectRandomlyFrom(item_ids),
						Animation = "drop"
					});

				droppedCount += 1;
				// The check runs after the increment and uses >=, so count items are dropped.
				// For example, count 1 gives 1 drop.
				if (droppedCount >= count)
				{
					EndAction(true);
				}
				else
				{
					timeToNextDrop = timeBetweenDrops;
				}
			}
		}

		protected override void OnExecute()
		{
			base.OnExecute();
			droppedCount = 0;
			timeToNextDrop = 0.0f;
		}
	}
}

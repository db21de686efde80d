/*
 * Posts one persistent ItemSpawned event at the agent's position for the blackboard item id, then
 * ends at once with success. The drop direction points mostly downward, tilted by a random x in
 * [-0.3, 0.3] before normalizing.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas
{
	[Name("Drop Specific Item")]
	[Category("Yaga/Gameplay")]
	public class DropSpecificItem : ActionTask
	{
		
		public BBParameter<string> item_id;
		
		protected override string info
		{
			get
			{
				return string.Format("Drop: <b>{0}</b>", item_id.ToString()) ;
			}
		}

		protected override void OnExecute()
		{
			base.OnExecute();
			Vector2 dropDirection = (new Vector2(Random.Range(-0.3f, 0.3f), -1.0f).normalized);
			Globals.Instance.Events.PostPersistentEvent(YagaEvents.ItemSpawned,
				new ItemSpawnedEventArgs
				{
					Position = agent.transform.position,
					Direction = dropDirection,
					ItemId = item_id.value,
					Animation = "drop"
				});
			EndAction(true);
		}
	}
}

/*
 * Shows or hides a blocking door to match a linked switch. When the switch reports SWITCHING with
 * On set, the door's mesh and collider are disabled; when On is clear, both are enabled again.
 */
using UnityEngine;
using yaga.code.engine.systems;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    class BlockedDoor : YagaBehaviour
    {
		public SwitchBehaviour Switch;		
		
		public BlockedDoor()
		{
			
		}

		public override void GetReferences()
		{
			base.GetReferences();

			// Subscribes to the switch's own Entity, so Switch must be assigned before references
			// are gathered.
			Entity entity = Switch.GetComponent<Entity>();
			entity.RegisterForEvents(OnSwitchEvents);
		}

		private void OnSwitchEvents(uint eventId, YagaEventArgs eventArgs)
		{
			if (eventId == EventIds.SWITCHING)
			{
				OnSwitchToggled(eventArgs);
			}
		}


		private void OnSwitchToggled(YagaEventArgs eventArgs)
        {
            var args = eventArgs as SwitchEventArgs;
			MeshRenderer mesh = GetComponent<MeshRenderer>();
			Collider2D collider = GetComponent<Collider2D>();
			if (args.On)
            {
				mesh.enabled = false;
				collider.enabled = false;
			}
			else
			{
				mesh.enabled = true;
				collider.enabled = true;
			}
		}
	}
}

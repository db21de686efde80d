/*
 * When the "spawn" animation fires its Start event, queues a looping "idle" animation on the same
 * entity; other animations and events are ignored.
 */
using yaga.code.engine;
using yaga.code.game.components;
using UnityEngine;

namespace yaga.code.game.behaviours
{
	internal class VFXFriendly : YagaBehaviour
	{
		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);

			if (eventId != yaga.code.engine.events_enum.Events.ENTITY_ANIMATION_EVENT)
			{
				return;
			}

			AnimationEventArgs AnimArgs = eventArgs as AnimationEventArgs;

			if (AnimArgs.AnimationName == "spawn")
			{
				if (AnimArgs.AnimationEvent == "Start")
				{
					this.entity.PostSelfEvent(yaga.code.engine.events_enum.Events.ENTITY_QUEUE_ANIMATION, new AnimationChangingEventArgs() { AnimationName = "idle", Loop = true });
				}
			}
		}
	}
}

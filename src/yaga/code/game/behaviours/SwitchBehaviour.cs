/*
 * Toggles an on/off state, starting from off, each time the entity receives a switch hit. It then
 * posts a looping "on" or "off" animation change, followed by a toggled event carrying the new
 * state.
 */
using yaga.code.engine;
using yaga.code.game.utils;
using UnityEngine;
using yaga.code.engine.events_enum;

namespace yaga.code.game.behaviours
{
	internal class SwitchBehaviour : YagaBehaviour
	{
		private bool state;

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);
			if (eventId == Events.SWITCH_HIT)
			{
				OnHitHandler();
			}
		}

		private void OnHitHandler()
		{
			state = !state;
			entity.PostSelfEvent(Events.ENTITY_CHANGE_ANIMATION, new AnimationChangingEventArgs { AnimationName = !state ? "off" : "on", Loop = true });
			entity.PostSelfEvent(Events.SWITCH_TOGGLED, new SwitchEventArgs { On = state });
		}
	}
}

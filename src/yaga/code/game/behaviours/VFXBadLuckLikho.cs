/*
 * When any of its animations reaches its Peak event, forwards a bad-luck damage event to a stored
 * callback, along with the arguments stored with it.
 */
using yaga.code.engine;

namespace yaga.code.game.behaviours
{
	public class VFXBadLuckLikho : YagaBehaviour
	{
		private Entity.EntityEvent peakCallback;

		private BadLuckEventArgs callbackArgs;

		public void SetCallback(BadLuckEventArgs args, Entity.EntityEvent callback)
		{
			this.callbackArgs = args;
			this.peakCallback = callback;
		}

		protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
		{
			base.OnSelfEvent(eventId, eventArgs);

			if (eventId != yaga.code.engine.events_enum.Events.ENTITY_ANIMATION_EVENT)
			{
				return;
			}

			AnimationEventArgs AnimArgs = eventArgs as AnimationEventArgs;

			if (AnimArgs.AnimationEvent == "Peak")
			{
				// SetCallback must have been called before the first Peak event reaches this line.
				this.peakCallback(yaga.code.engine.events_enum.Events.BAD_LUCK_DAMAGE, this.callbackArgs);
			}
		}
	}
}

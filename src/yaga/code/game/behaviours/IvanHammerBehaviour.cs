/*
 * Lets Ivan's hammer react to three persistent bus events polled every update. The hammer event
 * recycles the hammer object, and the pause and unpause events pause or resume the looping sound
 * held by its EntitySoundEffects. Callbacks are bound in GetReferences, which must run before the
 * first OnUpdate.
 */
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.engine.systems.physics;
using yaga.code.game.components;
using yaga.code.game.map_generation;
using yaga.code.game.utils;
using static yaga.code.game.Strings;
using yaga.code.game.ui;

namespace yaga.code.game.behaviours
{
	public class IvanHammerBehaviour : YagaBehaviour
	{
		/// <summary>
		/// A const key, so every hammer instance consumes persistent events under the same name.
		/// </summary>
		private const string UniqueName = "IvanHammerBehaviour";

		YagaBusSystem.FrameEventCallback OnHammerDestroyed_cb;
		YagaBusSystem.FrameEventCallback OnPauseSound_cb;
		YagaBusSystem.FrameEventCallback OnUnpauseSound_cb;

        public override void GetReferences()
		{
			OnHammerDestroyed_cb = OnHammerDestroyed;
			OnPauseSound_cb = OnPauseSound;
			OnUnpauseSound_cb = OnUnpauseSound;
			base.GetReferences();
		}

		public override void OnUpdate()
		{
			base.OnUpdate();
			// Each frame, pending events of each type are handed to their callback under
			// UniqueName.
			Globals.Instance.Events.ProcessPersistentEvents((uint) CommonEventTypes.IvanHammerEvent, UniqueName, OnHammerDestroyed_cb);
			Globals.Instance.Events.ProcessPersistentEvents((uint)CommonEventTypes.PauseSound, UniqueName, OnPauseSound_cb);
			Globals.Instance.Events.ProcessPersistentEvents((uint)CommonEventTypes.UnpauseSound, UniqueName, OnUnpauseSound_cb);


		}

		void OnPauseSound(YagaEventArgs args)
        {
            // Looked up on every call, and requires an EntitySoundEffects on the same object.
            var handler = GetComponent<EntitySoundEffects>();
			handler.LoopSoundFMODEvent.setPaused(true);
        }

        void OnUnpauseSound(YagaEventArgs args)
        {
            var handler = GetComponent<EntitySoundEffects>();
			handler.LoopSoundFMODEvent.setPaused(false);
        }

        void OnHammerDestroyed(YagaEventArgs args)
		{
            // Any IvanHammerEvent recycles this object, whatever its arguments.
            this.gameObject.Recycle();
        }
	}
}

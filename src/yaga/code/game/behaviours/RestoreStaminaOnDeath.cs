/*
 * On its own Destroyed event, posts a persistent RestoreStamina event on the global bus with
 * StaminaToRestore as the amount. Whatever listens on that bus applies the gain, not this entity.
 */
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.behaviours
{
    public class RestoreStaminaOnDeath : YagaBehaviour
    {
        public float StaminaToRestore = 3;

        public RestoreStaminaOnDeath()
        { }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            if (eventId == YagaEvents.Destroyed)
            {
                Globals.Instance.Events.PostPersistentEvent(YagaEvents.RestoreStamina, new QuantityEventArgs { Amount = StaminaToRestore });
            }
        }
    }
}

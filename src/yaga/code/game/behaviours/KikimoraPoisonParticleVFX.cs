/*
 * Moves a poison particle entity from its "appear" animation into a looping "idle". When the
 * animation event reports that "appear" is complete, it posts that animation change to its own
 * entity.
 */
using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    internal class KikimoraPoisonParticleVFX : YagaBehaviour
    {
        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            if (eventId == EventId.Animation_Event)
            {
                AnimationEventArgs args = eventArgs as AnimationEventArgs;
                if (args.AnimationName == "appear" && args.AnimationEvent == "Complete")
                {
                    entity.PostSelfEvent(EventId.Animation_Change, new AnimationChangingEventArgs
                    {
                        AnimationName = "idle",
                        Loop = true
                    });
                }
            }
        }
    }
}

/*
 * Chains the vines' appear animation into a loop: when AppearAnim completes, the entity is told to
 * switch to LoopAnim with looping on.
 */
using yaga.code.engine;

namespace yaga.code.game.behaviours
{
    public class RusalkaVinesBehaviour :YagaBehaviour
    {
        /// <summary>
        /// Both names are set per instance and compared with the animation name carried by each
        /// animation event.
        /// </summary>
        public string AppearAnim, LoopAnim;

        public RusalkaVinesBehaviour() { }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if(eventId == YagaEvents.AnimationEvent)
            {
                AnimationEventArgs animArgs = eventArgs as AnimationEventArgs;
                if(animArgs.AnimationName == AppearAnim && animArgs.AnimationEvent == "Complete")
                {
                    entity.PostSelfEvent(YagaEvents.AnimationChanging, new AnimationChangingEventArgs()
                    {
                        AnimationName = LoopAnim,
                        Loop = true
                    });
                }
            }
        }
    }
}

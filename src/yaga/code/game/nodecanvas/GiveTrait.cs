/*
 * Persistent-event task that builds a TraitReceived event carrying the target entity id and the
 * trait name. PrepareEvent always returns true, so PostPersistentEvent posts the event each time
 * the task runs.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;

namespace yaga.code.game.nodecanvas
{
    [Category("Yaga/Gameplay")]
    [Name("Give Trait")]
    public class GiveTrait : PostPersistentEvent
    {
        public BBParameter<int> TargetEntityId;
        public BBParameter<string> TraitName;

        protected override string info => $"Give {TraitName} to Target";

        protected override bool PrepareEvent()
        {
            eventId = (uint)EntityEvents.TraitReceived;
            eventArgs = new TraitReceivedEventArgs()
            {
                EntityId = TargetEntityId.value,
                TraitName = TraitName.value
            };
            return true;
        }
    }
}

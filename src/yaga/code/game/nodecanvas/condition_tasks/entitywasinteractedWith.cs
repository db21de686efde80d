/*
 * An event-driven condition that yields true when the agent Entity is hit or interacted with, and
 * saves the other entity's Id into saveSourceIdAs. OnCheck always returns false, so only the
 * subscribed handler can make it pass.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;

namespace yaga.code.game.nodecanvas.condition_tasks
{
    [Category("Yaga/EntityEvents")]
    [Name("Was Interacted With")]
    [Icon("Yaga")]
    public class EntityWasInteractedWith : ConditionTask<Entity>
    {
        [BlackboardOnly]
        public BBParameter<int> saveSourceIdAs;
        protected override string OnInit()
        {
            agent.RegisterForEvents(OnSelfEvent);
            return base.OnInit();
        }
        protected void OnSelfEvent(uint eventId, YagaEventArgs eventArgs) {
            // For a hit the source is the attacker; for an interaction it is SourceEntity. The two
            // checks are independent tests of the same event id.
            if (eventId == YagaEvents.HIT_RESULTS){
                var hit = eventArgs as HitResultsEventArgs;
                saveSourceIdAs.value = hit.Attacker.Id;
                YieldReturn(true);
            }

            if (eventId == YagaEvents.INTERACTED_WITH){
                var interact = eventArgs as InteractedWithEventArgs;
                saveSourceIdAs.value = interact.SourceEntity.Id;
                YieldReturn(true);
            }
        }
        protected override bool OnCheck() { 
            return false; 
        }
       
    }
}

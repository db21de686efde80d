/*
 * An event-driven condition that yields true whenever the agent Entity receives HIT_RESULTS, and
 * stores the attacker's Id in saveSourceIdAs. OnCheck always returns false.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;

namespace yaga.code.game.nodecanvas.condition_tasks
{
    
    [Category("Yaga/EntityEvents")]
    [Name("Was Hit")]
    [Icon("Yaga")]
    public class WasHit : ConditionTask<Entity>
    {
        [BlackboardOnly]
        public BBParameter<int> saveSourceIdAs;
        protected override string OnInit()
        {
            agent.RegisterForEvents(OnSelfEvent);
            return base.OnInit();
        }
        protected void OnSelfEvent(uint eventId, YagaEventArgs eventArgs) {
            if (eventId == YagaEvents.HIT_RESULTS){
                var hit = eventArgs as HitResultsEventArgs;
                // The Id stored comes from hit.Attacker.
                var defenderEntity = hit.Attacker;
                saveSourceIdAs.value = defenderEntity.Id;
                YieldReturn(true);
            }
        }
        protected override bool OnCheck() { 
            return false; 
        }
    }
}

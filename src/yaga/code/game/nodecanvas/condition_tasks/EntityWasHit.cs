/*
 * A condition that turns true when the agent's Entity raises HIT_RESULTS, by setting the event id
 * that the YagaEventTriggered base watches.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;

namespace yaga.code.game.nodecanvas.condition_tasks
{
    
    [Category("Yaga/EntityEvents")]
    [Name("Was Hit")]
    [Icon("Yaga")]
    public class EntityWasHit : YagaEventTriggered
    {
        protected override string OnInit() {
            // This is assigned before base.OnInit subscribes the handler.
            eventIdToCheck = YagaEvents.HIT_RESULTS;
            return base.OnInit();
        }
    }
}

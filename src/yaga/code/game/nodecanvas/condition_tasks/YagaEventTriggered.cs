/*
 * A base condition for event checks. OnInit finds the Entity on the agent's GameObject and
 * subscribes to its events, and the task yields true when an event equal to eventIdToCheck
 * arrives. OnCheck always returns false, so polling alone never passes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas.condition_tasks
{
    [DoNotList]
    public class YagaEventTriggered : ConditionTask
    {
        protected Entity agentEntity;
        /// <summary>
        /// This is 0 until set; EntityWasHit assigns it before calling base.OnInit.
        /// </summary>
        protected uint eventIdToCheck;
        protected override string OnInit()
        {
            agentEntity = agent.gameObject.GetComponent<Entity>();
            agentEntity.RegisterForEvents(OnSelfEvent);
            return base.OnInit();
        }

        protected virtual void OnSelfEvent(uint eventId, YagaEventArgs eventArgs) {
            if (eventId == eventIdToCheck) {
                YieldReturn(true);
            }
        }
        protected override bool OnCheck() { 
            return false; 
        }
    }
}

/*
 * Registers a handler on the agent Entity once, in OnInit. Executing the task ends it with failure
 * straight away. A Hit event on the entity stores the attacker in the Attacker parameter and ends
 * the action with success.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;
using yaga.code.game.behaviours;

namespace yaga.code.game.nodecanvas.actiontasks
{
    [Icon("yaga")]
    [Name("Listen For Attacks")]
    [Category("Yaga")]
    public class ListenForAttacks : ActionTask<Entity>
    {
        public BBParameter<UnityEngine.GameObject> Attacker;
        protected override string info
        {
            get { return "Listen for attacks, and save attacker to " + Attacker; }
        }
        
        protected override string OnInit()
        {
            agent.RegisterForEvents(OnSelfEvent);
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            base.OnExecute();
            EndAction(false);
        }
        
        protected void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == YagaEvents.Hit)
            {
                HitResultsEventArgs hitResults = eventArgs as HitResultsEventArgs;
                // A hit without an attacker writes null, clearing any attacker saved earlier
                // instead of keeping it.
                Attacker.value = hitResults.Attacker? hitResults.Attacker.gameObject : null;
                EndAction(true);
            }
        }
    }
}

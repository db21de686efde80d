/*
 * Base for tasks with an Entity agent that post an event to the agent itself. PrepareEvent sets
 * eventId and eventArgs, and OnExecute then posts them and always succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;

namespace yaga.code.game.nodecanvas
{
    [DoNotList]
    public abstract class PostSelfEvent : ActionTask<Entity>
    {
        protected YagaEventArgs eventArgs;
        protected uint eventId;

        protected override void OnExecute()
        {
            PrepareEvent();
            agent.PostSelfEvent(eventId, eventArgs);
            EndAction(true);
        }

        protected abstract void PrepareEvent();
    }
}

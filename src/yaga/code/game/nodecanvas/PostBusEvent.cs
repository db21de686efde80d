/*
 * Abstract base for tasks with an Entity agent, holding an event id and arguments that derived
 * classes set in PrepareEvent.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;

namespace yaga.code.game.nodecanvas
{
    [DoNotList]
    public abstract class PostBusEvent : ActionTask<Entity>
    {
        protected YagaEventArgs eventArgs;
        protected uint eventId;

        protected override void OnExecute()
        {
        }

        protected abstract void PrepareEvent();
    }
}

/*
 * Base for tasks that post a global persistent event. Derived classes set eventId and eventArgs in
 * PrepareEvent. OnExecute posts the event only when PrepareEvent returns true, then always
 * succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas
{

    [DoNotList]
    public abstract class PostPersistentEvent : ActionTask
    {
        protected YagaEventArgs eventArgs;
        protected uint eventId;

        protected override void OnExecute()
        {
            if (PrepareEvent())
                Globals.Instance.Events.PostPersistentEvent(eventId, eventArgs);
            EndAction(true);
        }

        protected abstract bool PrepareEvent();
    }
}

/*
 * An unfiltered gift condition: each ITEM_RECEIVED event on the agent Entity stores the item id in
 * saveItemIdAs and yields true. OnInit registers the handler, and OnCheck always returns false, so
 * evaluation alone never succeeds.
 */
using NodeCanvas.Framework;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas.condition_tasks
{
    using Category = global::ParadoxNotion.Design.CategoryAttribute;
    using Icon = global::ParadoxNotion.Design.IconAttribute;
    using Name = global::ParadoxNotion.Design.NameAttribute;

    [Category("Yaga/Gameplay")]
    [Name("Gift Received")]
    [Icon("Yaga")]
    public class GiftReceived : ConditionTask<Entity>
    {
        [BlackboardOnly]
        public BBParameter<string> saveItemIdAs;

        protected override string OnInit()
        {
            agent.RegisterForEvents(OnSelfEvent);
            return base.OnInit();
        }

        protected void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == YagaEvents.ITEM_RECEIVED)
            {
                var item_received = eventArgs as ItemReceivedEventArgs;
                // The id is stored before YieldReturn, so it is on the blackboard when the result
                // reaches the tree.
                saveItemIdAs.value = item_received.ItemId;
                YieldReturn(true);
            }
        }

        protected override bool OnCheck()
        {
            return false;
        }
    }
}

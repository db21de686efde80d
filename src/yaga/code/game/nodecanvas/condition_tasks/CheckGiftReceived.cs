/*
 * An event-driven condition on an Entity agent that succeeds when the agent receives an item that
 * passes optional filters. OnInit subscribes OnSelfEvent to the agent's events. OnCheck always
 * returns false, so the task turns true only through YieldReturn, which runs after an
 * ITEM_RECEIVED event passes the name and tag checks and its item id is stored in saveItemIdAs.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using yaga.code.engine;
using yaga.code.game.items;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas.condition_tasks
{
    using Category = global::ParadoxNotion.Design.CategoryAttribute;
    using Icon = global::ParadoxNotion.Design.IconAttribute;
    using Name = global::ParadoxNotion.Design.NameAttribute;

    [Category("Yaga/Gameplay")]
    [Name("Check Gift Received")]
    [Icon("Yaga")]
    public class CheckGiftReceived : ConditionTask<Entity>
    {
        public BBParameter<string> CheckName;
        public BBParameter<List<string>> CheckHasTags;

        /// <summary>
        /// The editor label shows N/A when CheckName holds no value.
        /// </summary>
        protected override string info { get { 
            var name = "N/A";
            if (!CheckName.isNull) {
                name = CheckName.value;
            } 
            
            return $"Gift Received: {name}"; 
            } }
        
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
                bool condition = true;
                
                // An unset or empty CheckName matches any item; otherwise the received id must
                // equal it.
                if (!CheckName.isNull && !String.IsNullOrEmpty(CheckName.value)) {
                    condition &= item_received.ItemId == CheckName.value;
                }
                
                if(!CheckHasTags.isNull) {
                   // The item's tags come from content, looked up by the received id, and must
                   // satisfy HasAll for the listed tags.
                   Item item = Globals.Content.Items.GetById(item_received.ItemId);
                   condition &= item.Tags.HasAll(CheckHasTags.value);
                }
                
                if (condition){
                    // The id is written before yielding, so the blackboard already holds it when
                    // the true result is reported.
                    saveItemIdAs.value = item_received.ItemId;
                    YieldReturn(true);
                }
            }
        }

        protected override bool OnCheck()
        {
            return false;
        }
    }
}

/*
 * Action that looks up an entity by id in the global entity store before reporting its result.
 * Text is used only in the info label shown for the task.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.Entities;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas
{
    [Category("Yaga/Gameplay")]
    [Name("Give Notification")]
    public class GiveNotificaiton : ActionTask
    {
        public BBParameter<int> TargetEntityId;
        public BBParameter<string> Text;

        protected override string info => $"Give Notification: {Text}";

        protected override void OnExecute()
        {
            Entity target = Globals.Instance.EntityStore.GetEntityFromId(TargetEntityId.value);

            if (target == null)
            {
                EndAction(false);
            }

            EndAction(true);
            
        }

    }

}

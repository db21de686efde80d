/*
 * Action that finds an entity by id and applies ModValue to its reputation for the named
 * personality through the global game actions. A missing entity fails the task without any change.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;
using yaga.code.engine.Entities;
using yaga.code.game.utils;

namespace yaga.code.game.nodecanvas
{
    [Category("Yaga/Gameplay")]
    [Name("Reputation Mod")]
    public class PersonalityMod : ActionTask
    {
        public BBParameter<int> TargetEntityId;
        public BBParameter<string> PersonalityName;
        public int ModValue;

        /// <summary>
        /// The label shows the signed amount, for example "Personality Brave: -5".
        /// </summary>
        protected override string info => $"Personality {PersonalityName}: {ModValue.ToString()}";

        protected override void OnExecute()
        {
            Entity target = Globals.Instance.EntityStore.GetEntityFromId(TargetEntityId.value);

            if (target == null)
            {
                EndAction(false);
                return;
            }

            Globals.Instance.GameActions.ChangeReputation(target, PersonalityName.value, ModValue);

            EndAction(true);
            base.OnExecute();
        }

    }

}

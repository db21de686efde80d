/*
 * Persistent-event task whose PrepareEvent fills a NewWeaponReceived event with the target entity
 * id and the ability name. PrepareEvent always returns true, so the base class posts the event on
 * every run.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using yaga.code.engine;

namespace yaga.code.game.nodecanvas
{
    [Category("Yaga/Gameplay")]
    [Name("Give Ability")]
    public class GiveAbility : PostPersistentEvent
    {
        public BBParameter<int> TargetEntityId;
        public BBParameter<string> AbilityName;

        protected override string info => $"Give {AbilityName} to Target";


        protected override bool PrepareEvent()
        {
            eventId = (uint)EntityEvents.NewWeaponReceived;
            eventArgs = new NewWeaponReceivedEventArgs
            {
                EntityId = TargetEntityId.value,
                WeaponName = AbilityName.value
            };
            return true;
        }

    }

}

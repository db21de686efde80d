/*
 * When the named animation event reaches this move, it posts a persistent AddCooldown event
 * carrying this move's settings. The cooldown is therefore requested through the event bus, not
 * applied here.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.combat.datatypes;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    class CM_ApplyCooldownOnEvent : CombatMoveScript
    {
        [Strings.YagaProperty("yaga.code.game.Strings+AnimationEvents.Values")] public string AnimationEvent = string.Empty;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam,
                                              int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            // Any animation may send the event, and each occurrence posts a new request.
            if (eventName == AnimationEvent)
            {
                AddCooldown();
            }
        }

        void AddCooldown()
        {
            YagaBusSystem eventSystem = Globals.Instance.Events;
            eventSystem.PostPersistentEvent(((uint)ApplyCMCommonData.Events.AddCooldown), new CombatMoveEventArgs() { Settings = settings });
        }
    }
}

/*
 * Switches a "shield" tag on the entity from Parry animation events: an IntParam of 1 adds the
 * tag, and any other value removes it.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.collider2d;
using yaga.code.engine.debug;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using yaga.code.game.components;

namespace yaga.code.game.behaviours
{
    class ShieldOwner : YagaBehaviour
    {
        public ShieldOwner() { }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);

            //handle anim event
            switch (eventId)
            {
                case YagaEvents.AnimationEvent:
                    var animArgs = eventArgs as AnimationEventArgs;

                    // Animation events with any other name leave the tag as it is.
                    if(animArgs.AnimationEvent != "Parry")
                    {
                        return;
                    }

                    // So a Parry event with IntParam 1 opens the shield window, and a later Parry
                    // event with 0 closes it.
                    bool param = animArgs.IntParam == 1;
                    string shield = "shield";

                    if (param)
                    {
                        entity.AddTag(shield);
                    }
                    else
                    {
                        entity.RemoveTag(shield);
                    }
                    break;
            }
        }

    }
}

/*
 * Writes FlagId with FlagValue into the current game's world flags whenever a SensorEnter event
 * reaches this entity, creating the flag if it does not exist yet.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.utils;
using yaga.code.game.components;

namespace yaga.code.game.behaviours
{
    public class SetFlagOnPickedUp : YagaBehaviour
    {

        public string FlagId;
        public string FlagValue;
        public SetFlagOnPickedUp() { }

        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            switch (eventId)
            {
                case YagaEvents.SensorEnter:
                    // Each further SensorEnter writes the same value again.
                    YagaGame.CurrentGame.WorldFlags.UpdateOrCreateNewFlag(FlagId, FlagValue);
                    break;
            }
        }

    }
}

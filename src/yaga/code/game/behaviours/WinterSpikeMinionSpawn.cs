/*
 * Spawns one copy of the Minion prefab at this object's position when its "death" animation
 * starts; the returned object is not used further.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat.attackers;
using yaga.code.game.utils;
using yaga.code.game.components;
using yaga.code.engine.systems;
using yaga.code.game.combat.damagers;

namespace yaga.code.game.behaviours
{
    public class WinterSpikeMinionSpawn : YagaBehaviour
    {
        public GameObject Minion;

        //*******************   EVENT HANDLING   ******************************//
        protected override void OnSelfEvent(uint eventId, YagaEventArgs eventArgs)
        {
            base.OnSelfEvent(eventId, eventArgs);
            switch (eventId)
            {
                case Events.Animation:
                    {
                        var animArgs = eventArgs as AnimationEventArgs;
                        var eventName = animArgs.AnimationName;

                        // Both checks are required, so other events from the death clip, and Start
                        // events of other clips, spawn nothing.
                        if (eventName == "death" && animArgs.AnimationEvent == "Start")
                        {
                            GameObject newObj = Minion.Spawn(transform.position);
                        }

                        break;

                    }
            }
        }
    }
}

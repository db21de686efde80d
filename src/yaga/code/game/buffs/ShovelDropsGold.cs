/*
 * Spawns gold pickups from the buff holder on a chosen animation event. While applied, it listens
 * to the holder's entity events. Each AnimationEvent whose animation name and event name both
 * match the configured strings rolls DropChance once. A success spawns DropCount pickups at the
 * holder's current position.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.engine.systems;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using Strings = yaga.code.game.Strings;

namespace yaga.code.game.buffs
{
    internal class ShovelDropsGold : BuffEffect
    {
        public string TargetAnimation;
        [Strings.YagaProperty("yaga.code.game.Strings+AnimationEvents.Values")]
        public string TargetEvent;
        
        public string GoldItemPickUp = "item_coin_pickup";
        [Range(0f,100f)]
        public float DropChance = 10.0f;
        public int DropCount = 1;
        
        Entity buffTarget;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            
            // Cached because the event callback gets no entity, and SpawnItem needs the holder's
            // position.
            this.buffTarget = buffTarget;
            buffTarget.RegisterForEvents(OnEntityEvents);

        }

        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            buffTarget.UnregisterFromEvents(OnEntityEvents);
        }

        private void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == (uint) YagaEvent.AnimationEvent)
            {
                var args = eventArgs as AnimationEventArgs;

                // The string checks come before the chance roll, so unrelated animation events
                // never use up a random roll.
                if ((args.AnimationName == TargetAnimation) && (args.AnimationEvent == TargetEvent) &&
                    MathHelpers.Chance100(DropChance))
                {
                    for (int i = 0; i < DropCount; i++)
                    {
                        Globals.Instance.GameActions.SpawnItem(GoldItemPickUp, buffTarget.transform.position,"drop");
                    }
                }
            }
        }
    }
}

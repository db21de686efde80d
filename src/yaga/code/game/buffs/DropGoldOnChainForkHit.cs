/*
 * While the buff lasts, listens to the target's entity events and, on each hook fork event, may
 * spawn a gold pickup at the hooked target. Registering in OnApply and unregistering in OnRemoved
 * go in pairs, so the handler stops when the buff ends.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.combat;
using yaga.code.game.utils;

namespace yaga.code.game.buffs
{
    class DropGoldOnChainForkHit : BuffEffect
    {
        [Range(0, 1)]
        public float GoldDropChance = .3f;

        public override void OnApply(Entity buffTarget, float buffDuration)
        {
            base.OnApply(buffTarget, buffDuration);
            buffTarget.RegisterForEvents(OnEntityEvents);
        }

        public override void OnRemoved(Entity buffTarget)
        {
            base.OnRemoved(buffTarget);
            buffTarget.UnregisterFromEvents(OnEntityEvents);
        }

        void OnEntityEvents(uint eventId, YagaEventArgs eventArgs)
        {
            if (eventId == GameEvents.FwHookFork)
            {
                // The chance is rolled before the event args are read. At 0.3, about three forks
                // in ten drop gold.
                if (MathHelpers.Chance01(GoldDropChance))
                {
                    HookHitEventArgs ea = eventArgs as HookHitEventArgs;
                    Globals.Instance.GameActions.SpawnItem(Strings.PickUps.GoldPickUp, ea.Target.transform.position, animation: Strings.Animations.WorldItemDrop);
                }
            }
        }
    }
}

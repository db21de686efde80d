/*
 * On pickup, posts a HealthRegeneration event to the picker for HealthRegenerated health over a
 * fixed duration of 1.0, then spawns the pickup VFX.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.utils;

namespace yaga.code.game.items {

    class EffectHP : ItemEffect
    {
        public GameObject PickupVFX;
        public float HealthRegenerated = 0.5f;
        public override void OnPickUp(Entity targetEntity)
        {
            targetEntity.PostSelfEvent(EntityEvents.HealthRegeneration, new HealthRegenerationEventArgs()
            {
                HealthRegenerated = HealthRegenerated,
                Duration = 1.0f
            });
            PickupVFX.SpawnAsVFX(targetEntity.transform);
        }
    }
}

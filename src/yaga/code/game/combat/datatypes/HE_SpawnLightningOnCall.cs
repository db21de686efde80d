/*
 * A hammer extension that remembers each entity the flying hammer hits. When the hammer is called
 * back, it pays the bad-luck cost and spawns the LightningStrike prefab at every remembered entity
 * that still exists and is not dead, handing each bolt the hammer's source entity.
 */
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.damagers;
using yaga.code.game.utils;
using yaga.code.engine;

namespace yaga.code.game.combat.datatypes
{
    [CreateAssetMenu(menuName = "Yaga/Crafting/HammerExtensions/FlyToNearestOnCall")]
    public class HE_SpawnLightningOnCall : HammerExtension
    {
        public GameObject LightningStrike;

        public override void OnInit(DMG_FlyingHammer hammer)
        {
            base.OnInit(hammer);
        }

        public override void OnHammerHit(DMG_FlyingHammer hammer, Entity other, Vector2 direction)
        {
            base.OnHammerHit(hammer, other, direction);
            HammerExtensionsData hammerExtensionsData = hammer.ExtensionsData;
            // The hit is stored in the hammer's own extension data, which OnHammerCall later
            // reads.
            hammerExtensionsData.HitEnemiesMemory.Add(other);
        }

        public override void OnHammerCall(DMG_FlyingHammer hammer)
        {
            PayBadLuckCost(hammer);
            HammerExtensionsData hammerExtensionsData = hammer.ExtensionsData;
            foreach (Entity closestMonsterEntity in hammerExtensionsData.HitEnemiesMemory)
            {
                // Remembered entities that have since been destroyed compare equal to null and are
                // skipped.
                if (closestMonsterEntity == null)
                {
                    continue;
                }

                Entity e = closestMonsterEntity.GetComponent<Entity>();
                // Dead entities get no bolt.
                if (e == null || e.IsDead)
                {
                    continue;
                }

                GameObject lightningBolt = LightningStrike.Spawn(closestMonsterEntity.transform.position);
                PerunLightningBoltBehaviour lightningBoltBehaviour = lightningBolt.GetComponent<PerunLightningBoltBehaviour>();
                // The bolt is given the hammer's source entity.
                lightningBoltBehaviour.SourceEntity = hammer.AttackData.SourceEntity;
            }
        }
    }
}

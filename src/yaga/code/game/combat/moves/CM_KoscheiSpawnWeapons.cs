/*
 * A combat move that spawns one copy of each DancingWeapons prefab at free spots around the
 * source's room and hands them to the source's KoscheiBehaviour. Completion of StartAnimation
 * switches to LoopAnimation. The configured event during the loop starts SpawnRoutine and the end
 * animation together. SpawnRoutine picks every location first, puffs VFX at each one, waits, then
 * spawns weapons at the matching indices.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.map_generation;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    public class CM_KoscheiSpawnWeapons : yaga.code.game.combat.datatypes.CombatMoveScript
    {

        public string StartAnimation;
        public string LoopAnimation;

        [Strings.YagaProperty(typeof(Strings.AnimationEvents))]
        public string AnimationEvent;

        
        public string EndAnimation;

        public GameObject VFXPuff;
        public LayerMask CollisionLayer;

        public List<GameObject> DancingWeapons;

        List<Vector2> weaponSpawnLocations;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            if(animationName == StartAnimation && eventName == Strings.AnimationEvents.Complete)
            {
                // The loop animation is requested with looping off. The spawn trigger is
                // AnimationEvent during LoopAnimation, not the animation's completion.
                ChangeEntityAnimation(LoopAnimation,false);
            }

            if(animationName == LoopAnimation && eventName == this.AnimationEvent)
            {
                StartCoroutine("SpawnRoutine");
                ChangeEntityAnimation(EndAnimation, false);
            }
        }

        IEnumerator SpawnRoutine()
        {
            if (weaponSpawnLocations == null)
            {
                // The list persists across casts and is cleared, so index i always matches
                // DancingWeapons[i] when the weapons spawn.
                weaponSpawnLocations = new List<Vector2>();
            }
            else
            {
                weaponSpawnLocations.Clear();
            }

            for (int i=0; i < DancingWeapons.Count; i++)
            {
                weaponSpawnLocations.Add(GetWeaponSpawnLocation());

            }

            foreach(Vector2 loc in weaponSpawnLocations)
            {
                GameObject vfx = VFXPuff.Spawn();
                vfx.transform.position = loc;
            }

            // The puffs play for 0.4 seconds of scaled time before the weapons appear at the same
            // spots.
            yield return new WaitForSeconds(0.4f);

            for (int i = 0; i < DancingWeapons.Count; i++)
            {
                GameObject go = DancingWeapons[i].Spawn();
                go.transform.position = weaponSpawnLocations[i];
                // Each spawned weapon is registered with KoscheiBehaviour, which must be present
                // on the source.
                sourceEntity.GetComponent<KoscheiBehaviour>().AddDancingWeapon(go);
            }
        }

        Vector2 GetWeaponSpawnLocation()
        {
            float SpawnLocationRadius = 3.0f;
            int iteration = 0;
            YagaRoom room = GetCurrentRoom();
            // The search centers on the nearest ancestor YagaRoom's position, or on the source
            // itself if it has no room ancestor.
            Vector2 position = (room != null) ? room.transform.position : sourceEntity.transform.position;

            // Up to 10 attempts are made. Each tries the center plus
            // YagaMath.RandomOnUnitCircle2(3) and accepts the spot if no collider in
            // CollisionLayer lies within 0.5 units.
            while (iteration < 10)
            {
                iteration++;
                // Generate a random position
                Vector2 spawnOffset = position + YagaMath.RandomOnUnitCircle2(SpawnLocationRadius);
                Collider2D[] hits = Physics2D.OverlapCircleAll(spawnOffset, 0.5f, CollisionLayer);

                if (hits.Length == 0)
                {
                    return spawnOffset;
                }
            }

            // After 10 blocked attempts it falls back to the source's position, so several weapons
            // can share that point.
            return sourceEntity.transform.position;
        }

        YagaRoom GetCurrentRoom()
        {
            Transform parent = this.sourceEntity.transform.parent;

            // The search walks up the parent chain, and the first transform carrying a YagaRoom
            // wins.
            while (parent != null)
            {
                YagaRoom room = parent.GetComponent<YagaRoom>();
                if (room)
                {
                    return room;
                }

                parent = parent.parent;
            }

            return null;
        }

    }
}

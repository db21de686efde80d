/*
 * Summons a minion when the configured animation event fires. The room holding the source entity
 * is found by walking up its parents and is cached; one minion prefab is picked at random and
 * spawned by a coroutine. The coroutine can show a VFX and wait 0.3 seconds, then instantiates the
 * minion at the room's center. It registers the minion with the source's BigBearBehaviour, parents
 * it beside the source and strips its XP and loot. An optional lifetime and a friendly buff led by
 * the source entity are applied last.
 */
using System.Collections;
using System.Collections.Generic;
using static yaga.code.game.Strings;
using yaga.code.game.behaviours;
using yaga.code.game.buffs;
using yaga.code.game.buffs.passives;
using yaga.code.game.combat.datatypes;
using yaga.code.game.combat.moves;
using yaga.code.game.map_generation;
using yaga.code.game.scriptableobjects.enemies;
using yaga.code.game.utils;
using UnityEngine;

namespace yaga.code.game.combat.moves
{
    public class CM_BigBearSpawnEnemies : CombatMoveScript
    {
        public GameObject Vfx;
        
        /// <summary>
        /// Matched against the event name only, whatever animation sends it.
        /// </summary>
        [YagaProperty(typeof(Strings.AnimationEvents))]
        public string AnimationEvent;
        
        public Buff FriendlyBuff;

        public float Lifetime;
        
        /// <summary>
        /// Must hold at least one prefab when the event fires; the integer Random.Range excludes
        /// its upper bound, so the index stays within 0 to Count-1.
        /// </summary>
        public List<GameObject> Minion;

        private YagaRoom currentRoom;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            if (eventName == AnimationEvent)
            {
                // The room is looked up once and cached; if none is found the lookup repeats on
                // the next event and nothing spawns.
                if (currentRoom == null)
                {
                    currentRoom = GetCurrentRoom();
                }
                
                
                if (currentRoom)
                {
                    int randomIndex = Random.Range(0, Minion.Count);
                    StartCoroutine(SpawnRoutine(Minion[randomIndex]));
                }
            }
        }

        private YagaRoom GetCurrentRoom()
        {
            // Starts at the parent, so a YagaRoom on the source's own object is not considered;
            // the nearest ancestor with one wins.
            var currentTransform = sourceEntity.transform.parent;
            
            while (currentTransform != null)
            {
                var room = currentTransform.GetComponent<YagaRoom>();
                if (room)
                {
                    return room;
                }

                currentTransform = currentTransform.parent;
            }

            return null;
        }


        private IEnumerator SpawnRoutine(GameObject enemy)
        {
            if (Vfx)
            {
                var vfxGO = Vfx.Spawn();
                vfxGO.transform.position = currentRoom.transform.position;
                // The 0.3-second wait happens only when a VFX is configured.
                yield return new WaitForSeconds(0.3f);
            }
            
            var minion = Instantiate(enemy, currentRoom.transform.position, Quaternion.identity);
            var bigBearBehaviour = sourceEntity.GetComponent<BigBearBehaviour>();
            bigBearBehaviour.AddMinion(minion);
            // Reparented under the source's parent so the minion sits in the same part of the
            // hierarchy as its summoner.
            minion.transform.SetParent(sourceEntity.transform.parent);

            var deathHandler = minion.GetComponent<EntityDeath>();
            if (deathHandler)
            {
                deathHandler.AwardXP = false;
                deathHandler.DropLoot = null;
            }
            
            // A Lifetime of zero or less leaves any KillAfterTime duration as it was.
            if (Lifetime > 0)
            {
                var killAfterTime = minion.GetComponent<KillAfterTime>();
                if (killAfterTime)
                {
                    killAfterTime.Duration = Lifetime;
                }
            }
            
            if (FriendlyBuff)
            {
                var holder = minion.GetComponent<BuffHolder>();
                // Assumes the minion has a BuffHolder; inside the callback the buff's lifetime is
                // set to Lifetime even when it is zero.
                holder.AddAndCustomizeBuff(FriendlyBuff, (buff) =>
                {
                    var friendlyBuff = buff.GetComponent<FriendlyBuff>();
                    friendlyBuff.Leader = sourceEntity;

                    buff.Lifetime = Lifetime;
                });
            }
        }
    }
}

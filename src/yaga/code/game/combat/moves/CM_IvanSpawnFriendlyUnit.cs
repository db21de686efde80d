/*
 * Summons a friendly unit when the configured animation event fires. One prefab, picked at random
 * from Friends, spawns within two units of the caster, with an optional puff effect. A positive
 * Lifetime sets the unit's kill timer and the buff's lifetime. FriendlyBuff, if set, is added with
 * the caster as its Leader.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.combat.datatypes;
using static yaga.code.game.Strings;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    class CM_IvanSpawnFriendlyUnit : CombatMoveScript
    {
        [YagaProperty(typeof(Strings.AnimationEvents))]
        public string AnimationEvent;
        public GameObject VFXPuff;
        public GameObject[] Friends;
        public buffs.Buff FriendlyBuff;
        public float Lifetime;

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (eventName != AnimationEvent) return;

            // With an empty Friends array, Random.Range below would have no valid index, so the
            // spawn is skipped after logging.
            if (Friends.Length == 0)
            {
                YagaDebug.Log("You have no friends.");
                return;
            }

            SpawnFriend();
            
        }

        void SpawnFriend()
        {
            // insideUnitCircle gives a point within radius 1; doubling it and adding the caster
            // position gives a spot up to 2 units away.
            Vector2 circle = UnityEngine.Random.insideUnitCircle * 2;
            circle += (Vector2)sourceEntity.transform.position;
            var friendToSpawn = Friends[UnityEngine.Random.Range(0, Friends.Length)];
            var friend = friendToSpawn.Spawn(circle);
            if (VFXPuff)
            {
                var puff = VFXPuff.Spawn(circle);
                puff.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            }

            if (Lifetime > 0)
            {
                var killTimer = friend.GetComponent<KillAfterTime>();
                if (killTimer)
                {
                    killTimer.Duration = Lifetime;
                }
            }

            if (FriendlyBuff)
            {
                var friendlyBuffHolder = friend.GetComponent<buffs.BuffHolder>();
                friendlyBuffHolder.AddAndCustomizeBuff(FriendlyBuff, (buff) =>
                {
                    var friendlyBuff = buff.GetComponent<buffs.passives.FriendlyBuff>();
                    friendlyBuff.Leader = sourceEntity;
                    buff.Lifetime = Lifetime;
                });
            }
        }
    }
}

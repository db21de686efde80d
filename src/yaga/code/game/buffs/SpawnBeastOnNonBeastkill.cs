/*
 * When the buff holder kills an entity tagged both "enemy" and "unclean" with a hit from this
 * buff's WeaponType, it rolls ChanceToSpawn. On success it spawns a random prefab from Beasts near
 * the holder. The spawned beast can get a puff effect, a lifetime through KillAfterTime, and
 * FriendlyBuff set to follow the holder.
 */
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.utils;
using Random = UnityEngine.Random;


namespace yaga.code.game.buffs
{
    [AddComponentMenu("Yaga/Buffs/Buff - Bad Spawn Beast On Non Beast Kill")]
    internal class SpawnBeastOnNonBeastkill : WeaponBuffEffect
    {
        public GameObject VFXPuff;
        public GameObject[] Beasts;
        public Buff FriendlyBuff;
        public float Lifetime;

        /// <summary>
        /// A percentage from 0 to 100 in the inspector, rolled once per qualifying kill.
        /// </summary>
        [Range(0f, 100f)]
        public float ChanceToSpawn = 1.0f;

        public override void OnBuffEvent(BuffEvent eventId, Entity buffTarget, Entity other = null,
            HitResultsEventArgs hitResults = null)
        {
            if (eventId == BuffEvent.HasKilledOther && hitResults != null && hitResults.WeaponType == WeaponType &&
                other != null)
            {
                if (other.HasTag("enemy") && other.HasTag("unclean") && MathHelpers.Chance100(ChanceToSpawn))
                {
                    SpawnFriend(buffTarget);
                }
            }

            base.OnBuffEvent(eventId, buffTarget, other);
        }

        void SpawnFriend(Entity buffTarget)
        {
            // A random offset within 2 units of the holder on the 2D plane; for example,
            // insideUnitCircle (0.5, -0.3) becomes an offset of (1, -0.6).
            Vector2 pos = Random.insideUnitCircle * 2.0f;
            pos += ((Vector2) buffTarget.transform.position);
            
            // The integer overload of Random.Range excludes the upper bound, so any index from 0
            // to Length - 1 can be picked. Beasts must not be empty.
            GameObject PrefabBeast = Beasts[Random.Range(0, Beasts.Length)];

            GameObject go = PrefabBeast.Spawn(pos);

            if (VFXPuff)
            {
                GameObject puff = VFXPuff.Spawn(pos);
                puff.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
            }

            // Set duration
            if (Lifetime > 0.0f)
            {
                KillAfterTime killAfterTime = go.GetComponent<KillAfterTime>();
                if (killAfterTime)
                {
                    killAfterTime.Duration = Lifetime;
                }
                else
                {
                    KillAfterTime k = go.AddComponent<KillAfterTime>();
                    k.Duration = Lifetime;
                }
            }

            if (FriendlyBuff)
            {
                BuffHolder holder = go.GetComponent<BuffHolder>();

                // The buff's Leader is set to the killer, and its Lifetime is given the same value
                // as the KillAfterTime duration.
                holder.AddAndCustomizeBuff(FriendlyBuff, (buff) =>
                {
                    var friendly = buff.GetComponent<passives.FriendlyBuff>();
                    friendly.Leader = buffTarget;
                    buff.Lifetime = Lifetime;
                });
            }
        }
    }
}

using System.Collections.Generic;
using yaga.code.game.buffs;
using yaga.code.game.combat;
using yaga.code.game.combat.datatypes;
using yaga.code.game.content;
using UnityEngine;
using yaga.code.game.utils;

namespace yaga.code.game.combat.moves
{
    /// <summary>
    /// Spawns a random kid at each "kid_pos" child of the boss.
    /// </summary>
    public class CM_SummonKids : CombatMoveScript
    {
        public GameObject[] KidsPrefabs;

        private List<Vector2> kidsPositions;

        public override void OnCombatMoveStart()
        {
            base.OnCombatMoveStart();

            // Positions are taken once at the start, so boss movement before "Peak" does not
            // update them.
            kidsPositions = new List<Vector2>();

            // iterate on the kids summon position child game objects
            foreach (Transform child in sourceEntity.transform)
            {
                // Only direct children are scanned, and the name must match exactly.
                if (child.name == "kid_pos")
                {
                    kidsPositions.Add(child.transform.position);
                }
            }
        }

        public override void OnAnimationEvent(string animationName, string eventName, float floatParam, int intParam, string stringParam)
        {
            base.OnAnimationEvent(animationName, eventName, floatParam, intParam, stringParam);

            if (eventName == "Peak")
            {
                SummonKids();
            }
        }

        /// <summary>
        /// summon the kids enemies to their positions
        /// </summary>
        private void SummonKids()
        {
            // setup the friendly kids variables
            bool summonFriendly = false;
            Buff friendlyBuff = GetFriendlyBuff();

            // Kids come out friendly only while the boss holds an instance of the friendly buff
            // under "buffs".
            if (sourceEntity.transform.Find("buffs/buff_friendly(Clone)") != null)
            {
                summonFriendly = true;
            }

            // for each kids position they spawn the prefabs kids as children of the boss parent
            foreach (var position in kidsPositions)
            {
                GameObject kid = GetRandomKid().Spawn(position);
                // Kids go under the boss's parent, so they are not moved or destroyed with the
                // boss.
                kid.transform.SetParent(sourceEntity.transform.parent);

                // check if they are friendly
                if (summonFriendly == true)
                {
                    BuffHolder friendlyBuffHolder = kid.GetComponent<BuffHolder>();
                    // The friendly buff runs for 5 seconds on each kid.
                    friendlyBuffHolder.AddBuff(friendlyBuff, null, 5f);
                } 
            }
        }

        private Buff GetFriendlyBuff()
        {
            // load the friendly buff from library
            var buffs = Globals.Content.Buffs;
            return buffs.GetById("buff_friendly");
        }

        private GameObject GetRandomKid()
        {
            int lenght = KidsPrefabs.Length;
            // The int Range excludes the upper bound, so every prefab can be picked; an empty
            // array throws.
            return KidsPrefabs[Random.Range(0, lenght)];
        }
    }
}

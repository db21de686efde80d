/*
 * Keeps a list of minion CharacterStats registered through AddMinion, so the owner can ask how
 * many remain and which is most hurt. GetMinionsCount prunes entries whose willpower has reached
 * zero or below. Calling it before GetLowestHPMinion keeps those minions out of the pick.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.engine;

namespace yaga.code.game.behaviours {
    public class PsoglavWifeBehaviour : YagaBehaviour {
        List<CharacterStats> MinionsRoot;

        // Start is called before the first frame update
        void Start() {
            if (MinionsRoot == null)
                MinionsRoot = new List<CharacterStats>();
        }
        /// <summary>
        /// A linear scan keeps the first minion with a strictly lower HealthRatio, so ties keep the
        /// earlier one: ratios 0.5, 0.3, 0.3 return the second entry. An empty list returns null.
        /// </summary>
        public CharacterStats GetLowestHPMinion() {
            CharacterStats lowestMinion = null;
            for (int i = 0; i < MinionsRoot.Count; i++) {
                if (lowestMinion == null) {
                    lowestMinion = MinionsRoot[i];
                    continue;
                }
                if (MinionsRoot[i].HealthRatio < lowestMinion.HealthRatio) {
                    lowestMinion = MinionsRoot[i];
                }
            }
            return lowestMinion;
        }
        public int GetMinionsCount() {
            if (MinionsRoot == null)
                return 0;

            // Iterates backwards so RemoveAt does not shift entries that are still to be checked.
            for (int i = MinionsRoot.Count - 1; i >= 0; i--) {
                if (MinionsRoot[i].CurrentWillpower <= 0) {
                    MinionsRoot.RemoveAt(i);
                }
            }
            return MinionsRoot.Count;
        }
        public void AddMinion(GameObject Minion) {
            if (MinionsRoot == null)
                MinionsRoot = new List<CharacterStats>();

            // Stores whatever GetComponent returns, which is null when the object lacks
            // CharacterStats.
            MinionsRoot.Add(Minion.GetComponent<CharacterStats>());
        }
    }
}

/*
 * Holds good and bad buff lists for three luck tiers, plus one threshold per tier. It has no
 * logic, so the way tiers and thresholds are chosen is up to the code that reads it.
 */
using System.Collections.Generic;
using UnityEngine;
using yaga.code.game.behaviours;
using yaga.code.game.buffs;
using yaga.code.game.gameplay;
using yaga.code.game.utils;

namespace yaga.code.game.scriptableobjects
{
    [System.Serializable]
    public class LuckEventsConfig : ScriptableObject
    {
        public List<Buff> GoodFirstTierEffects;
        public List<Buff> BadFirstTierEffects;

        public List<Buff> GoodSecondTierEffects;
        public List<Buff> BadSecondTierEffects;

        public List<Buff> GoodThirdTierEffects;
        public List<Buff> BadThirdTierEffects;

        /// <summary>
        /// The slider spans 0 to 100 while the default is 0.5.
        /// </summary>
        [Range(0, 100)]
        public float FirstTierThreshold = 0.5f;

        [Range(0, 100)]
        public float SecondTierThreshold = 0.5f;

        [Range(0, 100)]
        public float ThirdTierThreshold = 0.5f;
    }
}

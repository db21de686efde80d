/*
 * Dice and percentage rolls on Unity's Random.
 */
using System.Diagnostics;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace yaga.code.game.utils
{
    public static class MathHelpers
    {
        /// <summary>
        /// Unity's integer Range excludes its max, so each die gives 1..diceType; RollDice(2, 6)
        /// sums to 2..12.
        /// </summary>
        public static int RollDice(int count, int diceType)
        {
            var result = 0;
            for (var i = 0; i < count; i++)
            {
                result += Random.Range(1, diceType + 1);
            }

            return result;
        }

        public static int RollDice(int diceType)
        {
            return RollDice(1, diceType);
        }

        /// <summary>
        /// Range(0, 100) gives 0..99, so a percent of 25 is true for 25 of the 100 values.
        /// </summary>
        public static bool Chance100(float percent)
        {
            return Random.Range(0, 100) < percent;
        }

        public static bool Chance01(this float percent)
        {
            return Random.Range(0F, 1F) < percent;
        }
    }
}

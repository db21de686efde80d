/*
 * Extension helpers for random selection and distance sorting. RandomElement picks an index with
 * Unity's Random or a caller's range function, and RandomSelectTwo and RandomTopX build on it. The
 * weighted pickers sum integer weights, draw one number and walk a running total. SortByDistance
 * quicksorts colliders in place by distance to a point, using Partition and Swap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace yaga.code.game.utils
{
    static class IEnumerableExtensions
    {
        public static T RandomElement<T>(this IEnumerable<T> array)
        {
            // An empty sequence gives default(T); otherwise the index falls in 0..Count-1 because
            // Unity's integer Range excludes its max.
            if (array.Count() == 0)
            {
                return default;
            }
            
            var seed = UnityEngine.Random.Range(0, array.Count());
            return array.ElementAt(seed);
        }
        
        public static T RandomElement<T>(this IEnumerable<T> array, Func<int, int, int> randomFunc)
        {
            if (array.Count() == 0)
            {
                return default;
            }
            
            var seed = randomFunc(0, array.Count());
            return array.ElementAt(seed);
        }        
        
        /// <summary>
        /// Returns false with both outputs default when fewer than two items exist. Otherwise it
        /// redraws the second until it does not Equals the first, so the loop ends only if the
        /// array holds two unequal items.
        /// </summary>
        public static bool RandomSelectTwo<T>(this T[] array, Func<int, int, int> randomFunc, out T selected_1, out T selected_2)
        {
            if (array.Length < 2)
            {
                selected_2 = selected_1 = default;
                return false;
            }

            selected_1 = array.RandomElement(randomFunc);
            do
            {
                selected_2 = array.RandomElement(randomFunc);
            } while (selected_1.Equals(selected_2));
            return true;
        }

        /// <summary>
        /// When count reaches the list size, the whole list comes back in its own order. Otherwise
        /// items are drawn until count distinct ones are gathered, in draw order.
        /// </summary>
        public static List<T> RandomTopX<T>(this IEnumerable<T> list, int count)
        {
            var newList = new List<T>();

            if (count >= list.Count())
            {
                newList.AddRange(list);
                return newList;
            }
            
            while (count > 0)
            {
                var e = list.RandomElement(UnityEngine.Random.Range);
                if (!newList.Contains(e))
                {
                    newList.Add(e);
                    count -= 1;
                }
            }

            return newList;
        }
        
        /// <summary>
        /// Example: weights 2, 0, 3 sum to 5. With randomNum 3, the total 2 does not pass it, the
        /// zero weight is skipped, and 5 &gt; 3 returns index 2. Zero weights are never chosen, and
        /// if no running total passes randomNum, index 0 is returned.
        /// </summary>
        public static int RandomWeightedIndex<T>(this T[] array, Func<T, int> weightFunc, Func<int, int, int> randomFunc)
        {
            var weightSum = 0;
            for (var i = 0; i < array.Length; i++)
            {
                weightSum += weightFunc(array[i]);
            }

            // With an exclusive max, randomNum lies in 0..sum-1.
            var randomNum = randomFunc(0, weightSum);

            var runningWeight = 0;
            for (var i = 0; i < array.Length; i++)
            {
                var weightToAdd = weightFunc(array[i]);
                if (weightToAdd == 0)
                {
                    continue;
                }
                
                runningWeight += weightToAdd;
                if (runningWeight > randomNum)
                {
                    return i;
                }
            }
            
           return 0; 
        } 
        
        public static T RandomWeightedElement<T>(this IEnumerable<T> enumerable, Func<T, int> weightFunc, Func<int, int, int> randomFunc)
        {
            var weightSum = 0;
            T result = default;

            foreach (var element in enumerable)
            {
                weightSum += weightFunc(element);
            }
            
            // Same range as RandomWeightedIndex; zero-weight items are not skipped but never pass
            // the comparison.
            var randomNum = randomFunc(0, weightSum);
            
            var runningWeight = 0;
            
            foreach (var element in enumerable)
            {
                runningWeight += weightFunc(element);
                if (runningWeight > randomNum)
                {
                    result = element;
                    break;
                }
            }

            return result;
        }
        
        /// <summary>
        /// start and end are inclusive indices, so the whole array is sorted with 0 and Length - 1;
        /// a range with start &gt;= end ends the recursion.
        /// </summary>
        public static void SortByDistance(this Collider2D[] colliders, int start, int end, Vector2 pos) {
            if (start < end){
                int divider = Partition(colliders, start, end, pos);
                SortByDistance(colliders, start, divider-1, pos);
                SortByDistance(colliders, divider+1, end, pos);
            }
        }
        
        /// <summary>
        /// The last collider is the pivot. Each collider no farther than it moves to the front, and
        /// the pivot lands at divider, its final index. The Vector2 conversion drops z from
        /// positions.
        /// </summary>
        private static int Partition(Collider2D[] colliders, int start, int end, Vector2 pos) {
            Collider2D pivot = colliders[end];
            int divider = start;
            for (int i = start; i < end; i++){
                if (Vector2.Distance(colliders[i].transform.position, pos) <= Vector2.Distance(pivot.transform.position, pos))
                {
                    colliders.Swap(divider, i);
                    divider++;
                }
            }
            colliders.Swap(divider, end);
            return divider;
        }              
        
        public static void Swap(this Collider2D[] colliders, int i, int j ) {
            var temp = colliders[i];
            colliders[i] = colliders[j];
            colliders[j] = temp;
        }         
    }
}

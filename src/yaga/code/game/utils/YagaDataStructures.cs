/*
 * A hash set that spreads items over a fixed number of bucket lists, and a stack kept in a
 * fixed-size array. The set finds an item's bucket from its hash code, so Add, Remove and Contains
 * search only that one list. Enumeration walks the buckets in index order, then each list in
 * insertion order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using yaga.code.engine;
using Random = UnityEngine.Random;

namespace yaga.code.game.utils
{
	public class DorvinoSet<T> : IEnumerable<T> {
		private List<T>[] buckets;
		/// <summary>
		/// Set once in the constructor; a value of zero makes every bucket lookup throw on the
		/// modulo.
		/// </summary>
		private uint nrOfBuckets;
		private int count;

		public DorvinoSet(uint nrOfBuckets) {
			this.nrOfBuckets = nrOfBuckets;
			this.count = 0;
			buckets = new List<T>[nrOfBuckets];
		}

		public int Count => count;

		public void Add(T item) {
			int bucket = GetBucket(item.GetHashCode());
			// A duplicate, judged by the list's equality check, is dropped and leaves count
			// unchanged.
			if (Contains(item, bucket))
				return;
			if (buckets[bucket] == null)
				buckets[bucket] = new List<T>();
			
			buckets[bucket].Add(item);
			count++;
		}

		public void Remove(T item) {
			int bucket = GetBucket(item.GetHashCode());

			if (!Contains(item, bucket))
				return;

			buckets[bucket].Remove(item);
			count--;
		}

		public bool Contains(T item) {
			return Contains(item, GetBucket(item.GetHashCode()));
		}

		private int GetBucket(int hashcode) {
			// The cast to uint keeps negative hashes in range: hash -1 becomes 4294967295, which
			// lands in bucket 15 of 16.
			return (int)((uint)hashcode % nrOfBuckets);
		}

		private bool Contains(T item, int bucket) {
			if (buckets[bucket] != null && buckets[bucket].Contains(item))
				return true;
			return false;
		}

		public IEnumerator<T> GetEnumerator() {
			foreach (var bucket in buckets) {
				if (bucket == null)
					continue;
				foreach (var item in bucket) {
					yield return item;
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}

	class DorvinoStack<T>
	{
		private int top;
		private T[] storage;

		public DorvinoStack(int capacity)
		{
			storage = new T[capacity];
			// top is the index of the top element, so -1 means empty and the element count is Top
			// + 1.
			top = -1;
		}

		public int Top
		{
			get => top;
		}

		public void Clear()
		{
			top = -1;
		}

		public void Push(T item)
		{
			// Pushing past the constructor's capacity throws IndexOutOfRangeException from the
			// array.
			storage[++top] = item;
		}

		public T Pop()
		{
			// Popping an empty stack returns default(T) and leaves top at -1.
			var item = Peak();
			if (top >= 0)
				--top;
			return item;
		}

		public T Peak()
		{
			if (top < 0)
			{
				return default(T);
			}
			return storage[top];
		}

		public bool IsEmpty()
		{
			return top < 0;
		}
	}
}

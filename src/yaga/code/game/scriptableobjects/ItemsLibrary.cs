/*
 * Item library matched by Id, with tag queries, a rarity lookup and random picks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.items;

namespace yaga.code.game.scriptableobjects
{
	[Serializable]
	public class ItemsLibrary : ContentTypeLibrary<Item>
	{
		public GameObject WorldItemTemplate;

		protected override bool HasId(Item item, string id)
		{
			return item != null && item.Id == id;
		}

		/// <summary>
		/// Returns 0 when no item has the id; otherwise returns the item's SpawnProbability.
		/// </summary>
		public int GetItemRarity(string id)
		{
			var item = this.GetById(id);
			if (item == default(Item))
				return 0;
			return item.SpawnProbability;
		}

		/// <summary>
		/// These Where queries are deferred: they skip null entries and filter the current Items
		/// each time they are enumerated.
		/// </summary>
		public IEnumerable<Item> GetItemsWithAnyTags(TagList tagsList)
		{
			return Items.Where(x => x != null && x.Tags.HasAny(tagsList));
		}
        
        public IEnumerable<Item> GetItemsWithTags(TagList requiredTags, TagList excludedTags = null)
        {
	        return Items.Where(x => x != null && x.Tags.HasAndExcludes(requiredTags, excludedTags));
        }

		public IEnumerable<Item> GetItemsWithTag(string tag)
		{
			return Items.Where(x => x != null && x.Tags.HasTag(tag));
		}

		public Item GetRandomItem()
		{
			// The integer Random.Range excludes its upper bound, so the index runs from 0 to Count
			// - 1.
			var itemIndex = UnityEngine.Random.Range(0, Items.Count);
			return Items[itemIndex];
		}
	}
}

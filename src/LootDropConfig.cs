/*
 * Builds a list of item ids to spawn when loot drops, then hands the whole list to the game's
 * spawner at one position. DropItems rolls once against DropProbability. On success it either runs
 * every category that has a nonzero weight, or picks one category by weighted roll. It then always
 * appends the guaranteed ids and runs the critical ore and food checks. Every helper appends to
 * the one list passed down, so a repeated id spawns repeated pickups.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.content;
using yaga.code.game.gameplay;
using yaga.code.game.items;
using yaga.code.game.map_generation;
using yaga.code.game.utils;

[CreateAssetMenu(menuName = "Yaga/LootDropConfig")]
public class LootDropConfig : ScriptableObject
{
    /// <summary>
    /// Bounds for the inspector sliders and for the main roll; int Random.Range excludes its max,
    /// so the roll runs 0 to 99.
    /// </summary>
    public const int StartValue = 0;
    public const int EndValue = 100;

    /// <summary>
    /// Indices into categoryProbabilities; they are also the values the weighted pick returns and
    /// the switch matches.
    /// </summary>
    public const int CategoryCurrency = 0;
    public const int CategoryPool = 1;
    public const int CategoryEntity = 2;

    /// <summary>
    /// When set, each category with a positive weight runs once, and the weight itself no longer
    /// matters.
    /// </summary>
    public bool DropAllCategories = false;

    [Header("Probability of actually spawning any item")]
    [Range(StartValue, EndValue)]
    public int DropProbability = 50;

    [Header("Category Probabilities")]
    [Range(StartValue, EndValue)]
    public int CurrenciesProbability = 50;

    [Range(StartValue, EndValue)]
    public int ItemPoolProbability = 50;

    /// <summary>
    /// Defaults to 0, so the entity category is off until it is set.
    /// </summary>
    [Range(StartValue, EndValue)]
    public int EntityItemProbability;

    [Header("Category Settings")]
    [Header("Currencies")]
    public int KopeksMin = 0;
    /// <summary>
    /// Upper bounds are exclusive because int Random.Range is used: with Min 0 and Max 3, a drop
    /// gives 0 to 2 coins.
    /// </summary>
    public int KopeksMax;
    public int BodyPartsMin = 0;
    public int BodyPartsMax;

    [Header("Item Pool Set")]
    public int PoolItemsCount = 1;
    /// <summary>
    /// One entry is chosen per pool roll, weighted by each entry's DropProbability.
    /// </summary>
    public ItemDropProbability[] Items;

    /// <summary>
    /// Scratch weights that DropSingleCategory overwrites on every call, ordered by the Category
    /// constants.
    /// </summary>
    private int[] categoryProbabilities = new int[3];

    /// <summary>
    /// Compared with the player's current willpower using &lt;=.
    /// </summary>
    public int CriticalFoodThreshold = 10;

    [Range(StartValue, EndValue)]
    public int CriticalFoodProbability = 10;

    [Range(StartValue, EndValue)]
    public int CriticalOreProbability = 50;

    [Header("Critical Drops")]
    public bool CanDropCriticalFood = false;
    public bool CanDropCriticalOre = false;

    [Header("Guaranteed Drops")]
    public List<string> GuaranteedDrops;

    public void DropItems(Vector3 dropSource,
        TagList dropTagOptions = null,
        float KopeksMultiplier = 1f,
        float BodypartsMultiplier = 1f)
    {
        var itemsToSpawn = new List<string>();
        // With DropProbability 50, rolls 0 to 49 drop and 50 to 99 do not; 100 always drops and 0
        // never does.
        int drop = Random.Range(StartValue, EndValue);
        if (drop < DropProbability)
        {
            if (DropAllCategories)
            {
                DropAll(itemsToSpawn, dropTagOptions, KopeksMultiplier, BodypartsMultiplier);
            }
            else
            {
                DropSingleCategory(itemsToSpawn, dropTagOptions, KopeksMultiplier, BodypartsMultiplier);
            }
        }

        // Guaranteed and critical items are added even when the roll above fails.
        DropGuaranteed(itemsToSpawn);
        DropCriticalItems(itemsToSpawn);
        Globals.Instance.GameActions.SpawnItemList(itemsToSpawn, dropSource, "drop");
    }

    private void QueueItem(List<string> itemQueue, string itemId)
    {
        itemQueue.Add(itemId);
    }

    /// <summary>
    /// Categories are only switched on or off by their weights here; the entity step still adds
    /// nothing without tags.
    /// </summary>
    private void DropAll(List<string> itemQueue, TagList entityTags, float KopeksMultiplier = 1f, float BodypartsMultiplier = 1f)
    {
        if (CurrenciesProbability > 0)
        {
            DropCurrency(itemQueue, KopeksMultiplier, BodypartsMultiplier);
        }

        if (ItemPoolProbability > 0)
        {
            DropPoolItems(itemQueue);
        }

        if (EntityItemProbability > 0)
        {
            DropItemWithAnyTag(itemQueue, entityTags);
        }
    }

    private void DropSingleCategory(List<string> itemQueue, TagList entityTags, float KopeksMultiplier = 1f, float BodypartsMultiplier = 1f)
    {
        categoryProbabilities[CategoryCurrency] = CurrenciesProbability;
        categoryProbabilities[CategoryPool] = ItemPoolProbability;
        // The entity weight is forced to 0 without tags, so the pick cannot land on a category
        // that would drop nothing. For example, weights 50/50/30 with no tags become 50/50/0.
        categoryProbabilities[CategoryEntity] =
            entityTags != null && entityTags.Count > 0 ? EntityItemProbability : 0;

        int category = categoryProbabilities.RandomWeightedIndex(x => x, (min, max) => Random.Range(min, max));
        // The switch has no default, so any index other than the three categories adds nothing.
        switch (category)
        {
            case CategoryCurrency:
                DropCurrency(itemQueue, KopeksMultiplier, BodypartsMultiplier);
                break;
            case CategoryPool:
                DropPoolItems(itemQueue);
                break;
            case CategoryEntity:
                DropItemWithAnyTag(itemQueue, entityTags);
                break;
        }
    }

    private void DropGuaranteed(List<string> itemQueue)
    {
        if (this.GuaranteedDrops == null)
        {
            return;
        }

        // Ids are appended as listed, including duplicates, on every drop.
        foreach (var id in this.GuaranteedDrops)
        {
            itemQueue.Add(id);
        }
    }

    private void DropCriticalItems(List<string> itemQueue)
    {
        // Ore is offered only while the player holds no iron ore, and then only on a
        // CriticalOreProbability chance.
        if (this.CanDropCriticalOre
            && !YagaGame.CurrentGame.Player.Inventory.HasItem("ore_iron", 1)
            && MathHelpers.Chance100(this.CriticalOreProbability))
        {
            itemQueue.Add("ore_iron");
        }

        if (this.CanDropCriticalFood
            && Globals.Instance != null
            && !YagaGame.CurrentGame.Player.Inventory.HasItem("magic_bread", 1))
        {
            var player = Globals.Instance.CurentGameState.GetPlayer(PlayerReference.PlayerIndex.Player1);
            var stats = player.Entity.GetComponent<CharacterStats>();
            // Bread needs willpower at or below the threshold plus a chance roll.
            if (stats.CurrentWillpower <= this.CriticalFoodThreshold && MathHelpers.Chance100(this.CriticalFoodProbability))
            {
                itemQueue.Add("magic_bread");
            }

            // Tuica has no chance roll and is independent of the bread check, so at willpower 5 or
            // below both can drop. It is still reached only when food drops are enabled and the
            // player has no bread.
            if (stats.CurrentWillpower <= 5)
            {
                itemQueue.Add("magic_tuica");
            }
        }
    }

    private void DropCurrency(List<string> itemQueue, float KopeksMultiplier = 1f, float BodypartsMultiplier = 1f)
    {
        // Both bounds are scaled and then rounded up. For example, Min 2, Max 5 and multiplier 1.5
        // give Range(3, 8), which yields 3 to 7 coins.
        int coins = Random.Range(Mathf.CeilToInt(KopeksMin * KopeksMultiplier),
            Mathf.CeilToInt(KopeksMax * KopeksMultiplier));
        for (int i = 0; i < coins; i++)
        {
            itemQueue.Add("item_coin_pickup");
        }

        int bodyParts = Random.Range(Mathf.CeilToInt(BodyPartsMin * BodypartsMultiplier),
            Mathf.CeilToInt(BodyPartsMax * BodypartsMultiplier));
        for (int i = 0; i < bodyParts; i++)
        {
            // Range(1, 5) yields 1 to 4, so each part gets one of four version suffixes.
            var version = "_version_" + Random.Range(1, 5);
            var id = "item_body_part_pickup" + version;
            itemQueue.Add(id);
        }
    }

    private void DropItemWithAnyTag(List<string> itemQueue, TagList entityTags)
    {
        if (entityTags == null || entityTags.Count == 0)
        {
            return;
        }

        // Matches items carrying any of the entity tags, unlike the pool fallback, which uses
        // GetItemsWithTags.
        var items = Globals.Content.Items.GetItemsWithAnyTags(entityTags).ToList();
        if (items.Count() == 0)
        {
            return;
        }

        // One item is picked, weighted by its SpawnProbability.
        Item item = items.RandomWeightedElement(x => x.SpawnProbability, (min, max) => Random.Range(min, max));
        if (item == null)
        {
            return;
        }

        itemQueue.Add(item.Id);
    }

    private void DropPoolItems(List<string> itemQueue)
    {
        for (int i = 0; i < PoolItemsCount; i++)
        {
            DropPoolItem(itemQueue);
        }
    }

    private void DropPoolItem(List<string> itemQueue)
    {
        System.Func<int, int, int> randomGenerator = (min, max) => Random.Range(min, max);
        var pool = Items.RandomWeightedElement(
            x => x.DropProbability,
            randomGenerator);

        if (pool == null)
        {
            YagaDebug.LogError("Could not select item pool for: " + name);
            return;
        }

        if (Globals.Content == null)
        {
            YagaDebug.LogError("Cotent Library is not loaded");
            return;
        }

        var itemsLib = Globals.Content.Items;

        // Explicit ids are used whenever there is at least one. With none, the
        // pool falls back to its RequiredTags.
        if (pool.ItemIds != null && pool.ItemIds.Length > 0)
        {
            string itemId = pool.ItemIds.RandomWeightedElement(
                x => itemsLib.GetItemRarity(x),
                randomGenerator);

            if (string.IsNullOrEmpty(itemId))
            {
                return;
            }

            itemQueue.Add(itemId);
        }
        else
        {
            var itemsToDrop = itemsLib.GetItemsWithTags(pool.RequiredTags).ToList();
            if (itemsToDrop.Count() == 0)
            {
                return;
            }
            Item item = itemsToDrop.RandomWeightedElement(
                x => x.SpawnProbability,
                randomGenerator);

            if (item == null)
            {
                return;
            }

            itemQueue.Add(item.Id);
        }
    }
}

[System.Serializable]
public class ItemDropProbability
{
    public TagList RequiredTags;
    public string[] ItemIds;

    [Range(LootDropConfig.StartValue, LootDropConfig.EndValue)]
    public int DropProbability = 100;
}

/*
 * Inspector data for a chest's contents: item and consumable names, probability-based random
 * items, zero to five random consumables filtered by tags, and spawn delays.
 */
using JetBrains.Annotations;
using UnityEngine;
using yaga.code.engine;
using yaga.code.game.behaviours;
using yaga.code.game.UI;

namespace yaga.code.game.components
{
    using System;

    internal class ChestData : YagaComponent
    {
        [Header("Specific items")] public string[] Items;
        [Header("Random items")] public ItemDropProbability[] RandomItems;
        [Header("Specific consumables")] public string[] Consumables;
        [Header("Random consumables"), Range(0, 5)] public int NrRandomConsumables;
        public TagList RandomConsumableTags;
        [Header("Spawn delay")] public float DelayItems;
        public float DelayConsumables;
    }
}

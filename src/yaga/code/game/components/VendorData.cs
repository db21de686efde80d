/*
 * Vendor inspector data: tags for sellable items, one to three items, and a Monday charm price
 * multiplier that defaults to 1.5.
 */
using yaga.code.engine;

namespace yaga.code.game.components
{
    using JetBrains.Annotations;
    using UnityEngine;

    internal class VendorData : YagaComponent
    {
        [Header("Items entity tags")] public TagList ItemTags;

        [Header("Number of sellable items"), Range(1, 3)]
        public int NrItems;

        [Header("Monday charm price effect")] public float MondayCharmEffect = 1.5f;
    }
}

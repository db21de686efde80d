/*
 * Defines, as an abstract MonoBehaviour, the callbacks that a concrete component must supply for
 * inventory cells. It covers selection, clicks, hover, and yes/no queries about crafting equipment
 * and whether items or weapons get added. Selection callbacks receive the cell itself. Clicks on
 * hammers and tools pass a Weapon, and clicks on other kinds pass a string ID. No defaults are
 * given, so every member must be implemented.
 */
using UnityEngine;
using yaga.code.game.items;
using yaga.code.game.user_data;

namespace yaga.code.game
{
    public abstract class InventoryDelegate : MonoBehaviour
    {
        public abstract void HammerCellSelected(UINavigationElementInventoryItem cell);
        public abstract void OreCellSelected(UINavigationElementInventoryItem cell);
        public abstract void EnhancementCellSelected(UINavigationElementInventoryItem cell);
        public abstract void ToolCellSelected(UINavigationElementInventoryItem cell);
        public abstract void MagicItemCellSelected(UINavigationElementInventoryItem cell);
        public abstract void TalismanCellSelected(UINavigationElementInventoryItem cell);
        /// <summary>
        /// Unlike the other selection callbacks, it receives no cell.
        /// </summary>
        public abstract void PlaceholderCellSelected();

        public abstract void OreCellClicked(string oreID);
        public abstract void EnhancementCellClicked(string enhancementID);
        public abstract void HammerCellClicked(Weapon hammer);
        public abstract void ToolCellClicked(Weapon tool);
        public abstract void MagicItemCellClicked(string magicItemID);
        public abstract void TalismanCellClicked(string talismanID);

        /// <summary>
        /// Queries take the same string IDs that the click callbacks use.
        /// </summary>
        public abstract bool OreIsEquipedInCrafting(string oreID);
        public abstract bool EnhancementIsEquipedInCrafting(string enhancementID);
        public abstract bool EnhancementIsAvailableForWeapon(string enhancementID);

        public abstract void MouseEntered(UINavigationElementInventoryItem cell);
        public abstract void MouseExit(UINavigationElementInventoryItem cell);

        /// <summary>
        /// The add decision is left entirely to each subclass, with items and weapons judged
        /// separately.
        /// </summary>
        public abstract bool ShouldAddItem(Item itemToBeAdded);
        public abstract bool ShouldAddWeapon(Weapon itemToBeAdded);
    }
}

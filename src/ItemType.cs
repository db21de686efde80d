/// <summary>
/// The kind of thing an inventory cell shows; a placeholder cell only pads the grid.
/// </summary>
public enum ItemType
{
    ItemTypeHammer,
    ItemTypeTool,
    ItemTypeMagicItem,
    ItemTypeTalisman,
    ItemTypeEnhancements,
    ItemTypeOres,
    ItemTypePlaceholder
}

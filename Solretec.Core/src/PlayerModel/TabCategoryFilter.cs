namespace Solretec.Core.PlayerModel;

/// <summary>
/// Broad item category an inventory tab can be limited to.
/// </summary>
public enum TabCategoryFilter
{
    Materials,
    Equipment,
    Consumables,
    Tools
}

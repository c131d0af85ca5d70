namespace Solretec.Core.Content.Models;

/// <summary>
/// The shop tab an item is listed under.
/// </summary>
public enum ShopCategory
{
    Materials,
    Tools,
    Consumables,
    Equipment,
    Upgrades,
    Cosmetics
}
